/*
 * Reads the risk-age rows for one age from XML into a RiskAgeItemCollection. The caller reads sex
 * and smoker with ReadSexFromXml and ReadSmokerFromXml, then calls ReadAgeFromXml, which tags
 * every item element below it with those values and the age. The items field must come from the
 * constructor, since a default struct has a null collection.
 */
using System;
using static Galmedor.HeartScore.Framework.Helpers.Formula;
using System.Xml;
using System.Globalization;
using Galmedor.HeartScore.Framework.Collections;

namespace Galmedor.HeartScore.Framework.Entities {
	public struct RiskAge {
		public string age;
		public RiskAgeItemCollection items;

		public RiskAge( string _age ) {
			age = _age;
			items = new RiskAgeItemCollection();
		}

		/// <summary>
		/// Gives an empty string when the attribute is missing.
		/// </summary>
		public string ReadSexFromXml( XmlReader xr ) {
			if( xr.MoveToAttribute( "sex" ) ) {
				return xr.Value;
			}
			return "";
		}

		public string ReadSmokerFromXml( XmlReader xr ) {
			if( xr.MoveToAttribute( "val" ) ) {
				return xr.Value;
			}
			return "";
		}


		/// <summary>
		/// Does nothing without a val attribute. A non-numeric val makes Convert.ToInt32 throw
		/// before any item is read.
		/// </summary>
		public void ReadAgeFromXml( XmlReader xr, string sex, string smoker ) {

			if( xr.MoveToAttribute( "val" ) ) {
				this.age = xr.Value;
				readItems( xr, sex, smoker, Convert.ToInt32(age) );
			}
		}

		/// <summary>
		/// Each item element becomes a new RiskAgeItem. sbp parses with the current culture, while
		/// the chol values use ".". The key carries sex, smoker and age but not sbp; rows are told
		/// apart by sbp only through the scan in GetValuesForAge.
		/// </summary>
		private void readItems( XmlReader xr, string sex, string smoker, int age ) {
			RiskAgeItem rai = new RiskAgeItem();

			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberDecimalSeparator = ".";
			nfi.NumberGroupSeparator = "";

			while( xr.Read() && ( xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace ) ) {
				switch( xr.LocalName ) {
					case "item":
						rai = new RiskAgeItem();
						if( xr.MoveToAttribute( "sbp" ) ) {
							rai.sbp = int.Parse( xr.Value );
						}
						if( xr.MoveToAttribute( "chol4" ) ) {
							rai.chol4 = double.Parse( xr.Value, nfi );
						}
						if( xr.MoveToAttribute( "chol5" ) ) {
							rai.chol5 = double.Parse( xr.Value, nfi );
						}
						if( xr.MoveToAttribute( "chol6" ) ) {
							rai.chol6 = double.Parse( xr.Value, nfi );
						}
						if( xr.MoveToAttribute( "chol7" ) ) {
							rai.chol7 = double.Parse( xr.Value, nfi );
						}
						if( xr.MoveToAttribute( "chol8" ) ) {
							rai.chol8 = double.Parse( xr.Value, nfi );
						}

						rai.sex = sex;
						rai.smoker = smoker;
						rai.age = age;
						RiskAgeKey key = new RiskAgeKey( sex, smoker, age );

						this.items.Add( rai, key );
						break;
				}
			}
		}
	}
}
