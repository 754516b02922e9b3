/*
 * Keeps a CHD and a non-CHD coefficient for each of three smoking groups, filled from XML by
 * ReadBMIGenderSpecSmokingCoeff. As a struct it keeps its values only if the read runs on the
 * variable that will later be queried, not on a copy of it.
 */
using System.Xml;
using System.Globalization;

namespace Galmedor.HeartScore.Framework.Entities {
	public struct BMIGenderSpecSmokingCoeff {
		private double chdFemaleSmoker;
		private double chdMaleSmoker;
		private double chdNonSmoker;
		private double nonChdFemaleSmoker;
		private double nonChdMaleSmoker;
		private double nonChdNonSmoker;

		public double ChdFemaleSmoker {
			get { return chdFemaleSmoker; }
		}

		public double ChdMaleSmoker {
			get { return chdMaleSmoker; }
		}

		public double ChdNonSmoker {
			get { return chdNonSmoker; }
		}

		public double NonChdFemaleSmoker {
			get { return nonChdFemaleSmoker; }
		}

		public double NonChdMaleSmoker {
			get { return nonChdMaleSmoker; }
		}

		public double NonChdNonSmoker {
			get { return nonChdNonSmoker; }
		} 	

		public void ReadBMIGenderSpecSmokingCoeff(XmlReader xr) {
			NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
			numberFormatInfo.NumberDecimalSeparator = ".";
			numberFormatInfo.NumberGroupSeparator = "";
			// The loop stops at the first node that is neither an element nor whitespace, usually
			// the closing tag, which is consumed.
			while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace)) {
				switch (xr.LocalName) {
					case "item":
						string name = "";
						double nonCHD = 0;
						double CHD = 0;

						// Absent attributes keep their defaults (empty name, 0). The invariant "."
						// separator makes "0.5" parse as 0.5 under any culture.
						if (xr.MoveToAttribute("name")) {
							name = xr.Value;
						}
						if (xr.MoveToAttribute("CHD")) {
							CHD = double.Parse(xr.Value, numberFormatInfo);
						}
						if (xr.MoveToAttribute("nonCHD")) {
							nonCHD = double.Parse(xr.Value, numberFormatInfo);
						}
						// Matching ignores case, an unrecognised name changes nothing, and a
						// repeated name replaces the values read before.
						if (string.Compare(name, "FemaleSmoker", true) == 0) {
							this.chdFemaleSmoker = CHD;
							this.nonChdFemaleSmoker = nonCHD;
						} else if (string.Compare(name, "MaleSmoker", true) == 0) {
							this.chdMaleSmoker = CHD;
							this.nonChdMaleSmoker = nonCHD;
						} else if (string.Compare(name, "NonSmoker", true) == 0) {
							this.chdNonSmoker = CHD;
							this.nonChdNonSmoker = nonCHD;
						}
						break;
				}
			}
		}
	}
}
