/*
 * Holds one risk model's six beta coefficients: CHD and non-CHD values for SBP, cholesterol and
 * smoking. ReadBetas is the only method that sets them, and the properties only read them. Because
 * this is a struct, ReadBetas changes the instance it is called on, and a copy taken earlier keeps
 * its old values.
 */
using System;
using System.Xml;

namespace Galmedor.HeartScore.Framework.Entities
{
    public struct BetaCoefficient
    {

        public double ChdSbp
        {
            get { return chdSbp; }
            
        }
        public double ChdCholesterol
        {
            get { return chdCholesterol; }
            
        }
        public double ChdSmoker
        {
            get { return chdSmoker; }
            
        }
        public double NonCHdSbp
        {
            get { return nonCHdSbp; }
            
        }
        public double NonCHdCholesterol
        {
            get { return nonCHdCholesterol; }
            
        }
        public double NonCHdSmoker
        {
            get { return nonCHdSmoker; }
            
        }

        private double chdSbp;
        private double chdCholesterol;
        private double chdSmoker;

        private double nonCHdSbp;
        private double nonCHdCholesterol;
        private double nonCHdSmoker;

        /// <summary>
        /// Lecture des valeurs des béta pour un risk model
        /// </summary>
        /// <param name="xr"></param>
        public void ReadBetas(XmlReader xr)
        {
          
             // Fixes the decimal separator to a point and clears the group separator, so a value
             // like 0.024 parses the same way under any machine culture.
             System.Globalization.NumberFormatInfo nfi = new
            System.Globalization.NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = "";



            // The loop stops at the first node that is neither an element nor whitespace, such as
            // an end tag or text. Only consecutive item elements are read.
            while (xr.Read() && ((xr.NodeType == XmlNodeType.Element)||(xr.NodeType == XmlNodeType.Whitespace)))
            {

                
                switch (xr.LocalName)
                {
                    case "item":
                        string name="";
                        double valueNonCHd=0;
                        double valueCHd=0;

                        // A missing attribute leaves name empty or the value at 0. Malformed
                        // numbers throw FormatException from Double.Parse.
                        if (xr.MoveToAttribute("name")) { name = xr.Value; }
                        if (xr.MoveToAttribute("CHD")) { valueCHd = Double.Parse(xr.Value,nfi ); }
                        if (xr.MoveToAttribute("nonCHD")) { valueNonCHd = Double.Parse(xr.Value,nfi); }

                        // Names are compared ignoring case, so sbp and SBP both match. Unknown
                        // names are ignored, and a repeated name overwrites the earlier pair.
                        if (String.Compare(name, "SBP", true) == 0)
                        {
                            chdSbp = valueCHd;
                            nonCHdSbp = valueNonCHd;
                        }
                        else if (String.Compare(name, "Cholesterol", true) == 0)
                        {
                            chdCholesterol = valueCHd;
                            nonCHdCholesterol = valueNonCHd;

                        }
                        else if (String.Compare(name, "Smoker", true) == 0)
                        {
                            chdSmoker = valueCHd;
                            nonCHdSmoker = valueNonCHd;

                        } 
                        break;

                }
            }        
        }



    }
}
