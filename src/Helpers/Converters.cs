/*
 * Converts cholesterol between mmol/L and mg/dl and formats a value in the chosen unit.
 */
namespace Galmedor.HeartScore.Framework.Helpers {
	public class Converters {

		public static int ToMGDL( double mmol ) {
			// Equals 40·mmol − 15, truncated to an integer, e.g. 5 mmol gives (10 − 6)·20 + 105 =
			// 185.
			return (int)( ( ( mmol * 2 ) - 6 ) * 20 + 105 );
		}

		public static double ToMMOL( double mg ) {
			// Undoes ToMGDL without truncation, e.g. 185 gives ((185 − 105)/20 + 6)/2 = 5.
			return ( ( mg - 105 ) / 20 + 6 ) / 2;
		}

		public static string CholesterolValueString( double Value,  string Unit, bool both ) {

			double m = Value;
			double g = ToMGDL( Value );

			string sm = m.ToString( "#.#" ) + " mmol/L";
			string sg = g.ToString() + " mg/dl";

			string ValueText = "";

			// Only "mg/dl" in any letter case selects mg/dl; any other unit text falls back to
			// mmol/L. With both set, the other unit follows in brackets.
			if( string.Compare( Unit, "mg/dl", true ) == 0 ) {
				ValueText = sg;
				if( both ) ValueText = ValueText + " (&asymp;" + sm + ")";
			} else {
				ValueText = sm;
				if( both ) ValueText = ValueText + " (&asymp;" + sg + ")";
			}

			return ValueText;
		}
	}
}
