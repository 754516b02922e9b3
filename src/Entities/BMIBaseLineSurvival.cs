/*
 * Holds baseline CHD and non-CHD survival values for each sex, read from XML item elements. Each
 * item's name attribute picks which pair of fields it fills, and unknown names are ignored.
 * Because this is a struct, the reader must run on a variable, not a copy, or the values are lost.
 */
using System;
using System.Xml;

namespace Galmedor.HeartScore.Framework.Entities
{
	public struct BMIBaseLineSurvival
	{
		double chdFemale;

		public double ChdFemale
		{
			get { return chdFemale; }
		}


		double chdMale;

		public double ChdMale
		{
			get { return chdMale; }
		}


		double nonChdfemale;

		public double NonChdFemale
		{
			get { return nonChdfemale; }
		}


		double nonChdMale;

		public double NonChdMale
		{
			get { return nonChdMale; }
		}


		
		public void ReadBMIBaseLineSurvival(XmlReader xr)
		{
			// A fixed "." decimal separator and no grouping make parsing independent of the
			// current culture, so "0.987" reads the same under any locale.
			System.Globalization.NumberFormatInfo fr = new System.Globalization.NumberFormatInfo();
			fr.NumberDecimalSeparator = ".";
			fr.NumberGroupSeparator = "";

			while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace)) 
			{
				switch (xr.LocalName)
				{
					case "item":
						string name = "";
						double nonchd = 0;
						double chd = 0;
						if (xr.MoveToAttribute("name"))
						{
							name = xr.Value;
						}
						// A missing CHD or nonCHD attribute leaves zero, and a later item with the
						// same name overwrites an earlier one.
						if (xr.MoveToAttribute("CHD"))
						{
							chd = Double.Parse(xr.Value,fr);
						}
						if (xr.MoveToAttribute("nonCHD"))
						{
							nonchd = Double.Parse(xr.Value,fr);
						}
						// Names match ignoring case, so "female" also fills the female fields.
						if (String.Compare(name, "Female", true) == 0)
						{
							chdFemale = chd;
							nonChdfemale = nonchd;
						}
						else if (String.Compare(name, "Male", true) == 0)
						{
							chdMale = chd;
							nonChdMale = nonchd;
						}
						break;
				}
			}
		}
	}
}
