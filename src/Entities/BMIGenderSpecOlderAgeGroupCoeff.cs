/*
 * Holds a CHD and a non-CHD coefficient for each of three named groups, six values in all, filled
 * from XML by ReadBMIGenderSpecOlderAgeGroupCoeff. Because this is a struct, the read must be
 * called on the stored variable itself; called on a copy, the values are lost when the copy is
 * discarded.
 */
using System.Xml;
using System.Globalization;

namespace Galmedor.HeartScore.Framework.Entities {
	public struct BMIGenderSpecOlderAgeGroupCoeff {
		private double chdFemaleOlder575;
		private double chdMaleOlder575;
		private double chdUder575;
		private double nonChdFemaleOlder575;
		private double nonChdMaleOlder575;
		private double nonChdUder575;

		public double ChdFemaleOlder575 {
			get { return chdFemaleOlder575; }
		}

		public double ChdMaleOlder575 {
			get { return chdMaleOlder575; }
		}

		public double ChdUder575 {
			get { return chdUder575; }
		}

		public double NonChdFemaleOlder575 {
			get { return nonChdFemaleOlder575; }
		}

		public double NonChdMaleOlder575 {
			get { return nonChdMaleOlder575; }
		}

		public double NonChdUder575 {
			get { return nonChdUder575; }
		} 	

		public void ReadBMIGenderSpecOlderAgeGroupCoeff(XmlReader xr) {
			NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
			numberFormatInfo.NumberDecimalSeparator = ".";
			numberFormatInfo.NumberGroupSeparator = "";
			// Reads on while nodes are elements or whitespace. The first node of any other kind,
			// such as an end tag, ends the loop and has already been read past.
			while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace)) {
				switch (xr.LocalName) {
					case "item":
						string name = "";
						double nonCHD = 0;
						double CHD = 0;

						// A missing attribute leaves the name empty or the number at 0. Numbers
						// always parse with "." as the decimal point whatever the current culture,
						// so "1.25" gives 1.25.
						if (xr.MoveToAttribute("name")) {
							name = xr.Value;
						}
						if (xr.MoveToAttribute("CHD")) {
							CHD = double.Parse(xr.Value, numberFormatInfo);
						}
						if (xr.MoveToAttribute("nonCHD")) {
							nonCHD = double.Parse(xr.Value, numberFormatInfo);
						}
						// Names match ignoring case. An item with an unknown name is skipped, and
						// a later item with the same name overwrites the earlier pair.
						if (string.Compare(name, "FemaleOlder575", true) == 0) {
							this.chdFemaleOlder575 = CHD;
							this.nonChdFemaleOlder575 = nonCHD;
						} else if (string.Compare(name, "MaleOlder575", true) == 0) {
							this.chdMaleOlder575 = CHD;
							this.nonChdMaleOlder575 = nonCHD;
						} else if (string.Compare(name, "Uder575", true) == 0) {
							this.chdUder575 = CHD;
							this.nonChdUder575 = nonCHD;
						}
						break;
				}
			}
		}
	}
}
