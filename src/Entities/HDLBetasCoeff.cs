/*
 * Holds sixteen coefficients, four per group for female and male with and without CHD, filled from
 * XML and exposed through read-only properties. ReadHDLBetasCoeff walks item elements from the
 * reader's current position, parses each item's numeric attributes and stores them in the group
 * named by its name attribute. Because this is a struct, reading into a copy leaves the original's
 * coefficients unchanged, and any group never read keeps the default of zero.
 */
namespace Galmedor.HeartScore.Framework.Entities
{
    using System;
    using System.Xml;
    using System.Globalization;

    /// <summary>Represents a set of HDL coefficients (Betas).</summary>
    public struct HDLBetasCoeff
    {
        #region Constants

        /// <summary>Field name hdl1.</summary>
        public const string hdl1 = "hdl1";
        /// <summary>Field name chol6.</summary>
        public const string chol6 = "chol6";
        /// <summary>Field name sbp120.</summary>
        public const string sbp120 = "sbp120";
        /// <summary>Field name currsmoking.</summary>
        public const string currsmoking = "currsmoking";

        #endregion

        #region Fields

        // Female with CHD
        private double femaleCHDhdl1;
        /// <summary>
        /// Each group keeps one field per attribute name declared in the constants above; the other
        /// three groups follow the same layout.
        /// </summary>
        private double femaleCHDchol6;
        private double femaleCHDsbp120;
        private double femaleCHDcurrsmoking;

        // Female with nonCHD
        private double femaleNonCHDhdl1;
        private double femaleNonCHDchol6;
        private double femaleNonCHDsbp120;
        private double femaleNonCHDcurrsmoking;

        // Male with CHD
        private double maleCHDhdl1;
        private double maleCHDchol6;
        private double maleCHDsbp120;
        private double maleCHDcurrsmoking;

        // Male with nonCHD
        private double maleNonCHDhdl1;
        private double maleNonCHDchol6;
        private double maleNonCHDsbp120;
        private double maleNonCHDcurrsmoking;
         
        #endregion

        #region Properties

        /// <value>FemaleCHDhdl1.</value>
        public double FemaleCHDhdl1
        {
            // Returns zero until ReadHDLBetasCoeff has assigned the FemaleCHD group.
            get { return this.femaleCHDhdl1; }
        }

        /// <value>FemaleCHDchol6.</value>
        public double FemaleCHDchol6
        {
            get { return this.femaleCHDchol6; }
        }

        /// <value>FemaleCHDsbp120.</value>
        public double FemaleCHDsbp120
        {
            get { return this.femaleCHDsbp120; }
        }

        /// <value>FemaleCHDcurrsmoking.</value>
        public double FemaleCHDcurrsmoking
        {
            get { return this.femaleCHDcurrsmoking; }
        }

        /// <value>FemaleNonCHDhdl1.</value>
        public double FemaleNonCHDhdl1
        {
            get { return this.femaleNonCHDhdl1; }
        }

        /// <value>FemaleNonCHDchol6.</value>
        public double FemaleNonCHDchol6
        {
            get { return this.femaleNonCHDchol6; }
        }

        /// <value>FemaleNonCHDsbp120.</value>
        public double FemaleNonCHDsbp120
        {
            get { return this.femaleNonCHDsbp120; }
        }

        /// <value>FemaleNonCHDcurrsmoking.</value>
        public double FemaleNonCHDcurrsmoking
        {
            get { return this.femaleNonCHDcurrsmoking; }
        }

        /// <value>MaleCHDhdl1.</value>
        public double MaleCHDhdl1
        {
            get { return this.maleCHDhdl1; }
        }

        /// <value>MaleCHDchol6.</value>
        public double MaleCHDchol6
        {
            get { return this.maleCHDchol6; }
        }

        /// <value>MaleCHDsbp120.</value>
        public double MaleCHDsbp120
        {
            get { return this.maleCHDsbp120; }
        }

        /// <value>MaleCHDcurrsmoking.</value>
        public double MaleCHDcurrsmoking
        {
            get { return this.maleCHDcurrsmoking; }
        }

        /// <value>MaleNonCHDhdl1.</value>
        public double MaleNonCHDhdl1
        {
            get { return this.maleNonCHDhdl1; }
        }

        /// <value>MaleNonCHDchol6.</value>
        public double MaleNonCHDchol6
        {
            get { return this.maleNonCHDchol6; }
        }

        /// <value>MaleNonCHDsbp120.</value>
        public double MaleNonCHDsbp120
        {
            get { return this.maleNonCHDsbp120; }
        }

        /// <value>MaleNonCHDcurrsmoking.</value>
        public double MaleNonCHDcurrsmoking
        {
            get { return this.maleNonCHDcurrsmoking; }
        }

        #endregion

        /// <summary>Reads the HDL betas coefficient xml.</summary>
        /// <param name="xr">XmlReader</param>
        public void ReadHDLBetasCoeff(XmlReader xr)
        {
            // format numeric values
            NumberFormatInfo validFormat = new NumberFormatInfo();
            // Fixing the decimal separator to "." makes parsing independent of the current
            // culture, so "0.25" reads as 0.25 even where the culture uses a comma.
            validFormat.NumberDecimalSeparator = ".";
            validFormat.NumberGroupSeparator = "";

            // The loop stops at the first node that is neither an element nor whitespace, such as
            // the parent's end tag, text or a comment. Elements whose local name is not "item" are
            // passed over.
            while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                switch (xr.LocalName)
                {
                    case "item":
                        // These locals are reset for every item, so a missing attribute yields 0
                        // rather than a value carried over from the previous item.
                        string name = "";
                        double ahdl1 = 0;
                        double achol6 = 0;
                        double asbp120 = 0;
                        double acurrsmoking = 0;

                        // MoveToAttribute leaves the reader positioned on the attribute, and the
                        // next Read continues from there to the following node.
                        if (xr.MoveToAttribute("name"))
                            name = xr.Value;

                        if (xr.MoveToAttribute("hdl1"))
                            ahdl1 = Double.Parse(xr.Value, validFormat);

                        if (xr.MoveToAttribute("chol6"))
                            achol6 = Double.Parse(xr.Value, validFormat);

                        if (xr.MoveToAttribute("sbp120"))
                            asbp120 = Double.Parse(xr.Value, validFormat);

                        if (xr.MoveToAttribute("currsmoking"))
                            acurrsmoking = Double.Parse(xr.Value, validFormat);

                        // The comparison ignores case, so "femalechd" also selects this group. An
                        // item whose name matches none of the four groups is discarded without
                        // error, and a second item with the same name overwrites the first.
                        if (String.Compare(name, "FemaleCHD", true) == 0)
                        {
                            femaleCHDhdl1 = ahdl1;
                            femaleCHDchol6 = achol6;
                            femaleCHDsbp120 = asbp120;
                            femaleCHDcurrsmoking = acurrsmoking;
                        }
                        else if (String.Compare(name, "FemaleNonCHD", true) == 0)
                        {
                            femaleNonCHDhdl1 = ahdl1;
                            femaleNonCHDchol6 = achol6;
                            femaleNonCHDsbp120 = asbp120;
                            femaleNonCHDcurrsmoking = acurrsmoking;
                        }
                        else if (String.Compare(name, "MaleCHD", true) == 0)
                        {
                            maleCHDhdl1 = ahdl1;
                            maleCHDchol6 = achol6;
                            maleCHDsbp120 = asbp120;
                            maleCHDcurrsmoking = acurrsmoking;
                        }
                        else if (String.Compare(name, "MaleNonCHD", true) == 0)
                        {
                            maleNonCHDhdl1 = ahdl1;
                            maleNonCHDchol6 = achol6;
                            maleNonCHDsbp120 = asbp120;
                            maleNonCHDcurrsmoking = acurrsmoking;
                        }
                        // An item's values are committed only here, after all four attributes have
                        // been parsed, so a parse failure never leaves a group half updated.
                        break;
                }
            }
        }
    }
}
