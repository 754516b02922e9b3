using System.Xml;
using System.Globalization;

namespace Galmedor.HeartScore.Framework.Entities
{
    /// <summary>
    /// This is a struct, so ReadBMIAgeCoeff fills only the instance it is called on. A copy taken
    /// from a field or property does not see the values. A sex with no item keeps 0 for both
    /// coefficients.
    /// </summary>
    public struct BMIAgeCoeff
    {
        #region CLASS VARIABLES
        
        double chdFemale;
        double chdMale;
        double nonChdfemale;
        double nonChdMale;
  
        #endregion

        #region CLASS PROPERTIES
        
        /// <summary>
        /// Gets the CHD female BMI-Age coefficients.
        /// </summary>
        /// <value>The CHD female.</value>
        public double ChdFemale
        {
            get { return chdFemale; }
        }
        /// <summary>
        /// Gets the CHD male BMI-Age coefficients.
        /// </summary>
        /// <value>The CHD male.</value>
        public double ChdMale
        {
            get { return chdMale; }
        }
        /// <summary>
        /// Gets the nonCHD female BMI-Age coefficients.
        /// </summary>
        /// <value>The nonCHD female.</value>
        public double NonChdFemale
        {
            get { return nonChdfemale; }
        }
        /// <summary>
        /// Gets the nonCHD male BMI-Age coefficients.
        /// </summary>
        /// <value>The nonCHD male.</value>
        public double NonChdMale
        {
            get { return nonChdMale; }
        }

        #endregion
        #region CLASS METHODS
        /// <summary>
        /// XML reader method is used to read the value of BMI-Age coefficients.
        /// </summary>
        /// <param name="xr">The XmlReader</param>
        public void ReadBMIAgeCoeff(XmlReader xr)
        {
            // The decimal separator is fixed to "." so the XML parses the same under any server
            // culture. A value such as "1,5" makes double.Parse throw.
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = "";
            // Reading stops at the first node that is neither an element nor whitespace, such as
            // the closing tag. Only consecutive item children are consumed.
            while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                switch (xr.LocalName)
                {
                    case "item":
                        string sex = "";
                        double nonCHD = 0, CHD = 0;
                        // Missing attributes keep their defaults. An item without "name" matches
                        // neither sex and is dropped, and a missing CHD or nonCHD stores 0.
                        if (xr.MoveToAttribute("name"))
                            sex = xr.Value;
                        if (xr.MoveToAttribute("CHD"))
                            CHD = double.Parse(xr.Value, nfi);
                        if (xr.MoveToAttribute("nonCHD"))
                            nonCHD = double.Parse(xr.Value, nfi);

                        // The comparison ignores case, unlike GetObesityClass. A later item for
                        // the same sex overwrites the earlier values.
                        if (string.Compare(sex, "Female", true) == 0)
                        {
                            chdFemale = CHD;
                            nonChdfemale = nonCHD;
                        }
                        else if (string.Compare(sex, "Male", true) == 0)
                        {
                            chdMale = CHD;
                            nonChdMale = nonCHD;
                        }
                        break;
                }
            }
        } 
        #endregion
    }
}
