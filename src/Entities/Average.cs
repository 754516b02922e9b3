/*
 * Reads averages for SBP, cholesterol and smoking from XML item elements into a struct, keeping a
 * stored value and a display value for each. ReadAverage moves the reader forward from its current
 * position and fills the matching fields according to each item's name attribute.
 */
using System.Xml;
using System.Globalization;

namespace Galmedor.HeartScore.Framework.Entities
{
	public struct Average
	{

		private int sbp ;
		private double cholesterol ;		
		private int smoker ;
		private int displaySbp ;
		private double displayCholesterol ;		
		private int displaySmoker ;
		
		public int Sbp {
			get {return sbp;}
		}
		public double Cholesterol {
			get {return cholesterol;}
		}
		public int Smoker {
			get {return smoker;}
		}

		public int DisplaySbp {
			get {return displaySbp;}
		}
		public double DisplayCholesterol {
			get {return displayCholesterol;}
		}
		public double DisplaySmoker {
			get {return displaySmoker;}
		}


		public void ReadAverage(XmlReader xr )
		{
            // A fixed format with '.' as the decimal separator and no grouping makes parsing
            // independent of the machine culture, so "5.2" always reads as 5.2.
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = "";		
			
            // The loop stops at the first node that is neither an element nor whitespace, such as
            // an end tag or text, so only a run of consecutive items is read.
            while (xr.Read () && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                switch (xr.LocalName)
                {

                  case "item":
                        {
                            string name = "";
                            // A missing value or displayValue attribute leaves 0 here, while a
                            // present but malformed one makes double.Parse throw.
                            double val = 0;
                            double dval = 0;
                            if (xr.MoveToAttribute("name")) { name = xr.Value; }
                            if (xr.MoveToAttribute("value")) { val  = double.Parse(xr.Value, nfi); }
                            if (xr.MoveToAttribute("displayValue")) { dval  = double.Parse(xr.Value, nfi); }

                            // Names are compared ignoring case, and items with any other name are
                            // skipped.
                            if ( string.Compare(name,"SBP", true) == 0)
                            {
                                // The cast truncates toward zero, so a value of 139.7 is stored as
                                // 139.
                                sbp = (int)val;
                                displaySbp = (int)dval;
                            }
                            else if ( string.Compare(name,"Cholesterol", true) == 0)
                            {
                                cholesterol = val;
                                displayCholesterol = dval;
                            }
                            else if ( string.Compare(name,"Smoker", true) == 0)
                            {
                                smoker = (int)val;
                                displaySmoker = (int)dval;
                            }
                        }
                        break;
                 }
			}
		}
		
	}

}
