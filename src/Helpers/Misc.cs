using System;
using System.Drawing;
using System.Configuration;

namespace Galmedor.HeartScore.Framework.Helpers {
	public class Misc {
      /// <summary>
      /// Returns the bar colour for the given risk level
      /// </summary>
      /// <logic>
      /// &lt; 1 = Green #008C21
      /// &lt; 2 = Light Green #84BD00
      /// &lt; 3 = Yellow #F7F700
      /// &lt; 5 = Light Orange #EFB500
      /// &lt; 10 = Orange #D62919
      /// &lt; 15 = Dark Orange #BD2119
      /// &gt;= 15 = Dark Red #9C1A11
      /// </logic>
      /// <param name="riskLevel"></param>
      public static Color GetColorForRisk(double riskLevel) {
			if (riskLevel < 1)      return Color.FromArgb(0, 140, 33);
			else if (riskLevel < 2) return Color.FromArgb(132, 189, 0);
			else if (riskLevel < 3) return Color.FromArgb(247, 247, 0);
			else if (riskLevel < 5) return Color.FromArgb(239, 181, 0);
			else if (riskLevel < 10) return Color.FromArgb(214, 41, 25);
			else if (riskLevel < 15) return Color.FromArgb(189, 33, 25);
			else                    return Color.FromArgb(156, 26, 17);
		}

		/// <summary>
		/// 5 is the cut-off, so 5.0 already gets the high-risk key. NaN fails both tests and
		/// returns an empty key.
		/// </summary>
		public static string GetRiskLabel( double computedRisk ) {
			string refText = "";
			if( computedRisk >= 5 ) refText = "highRiskLabel";
			else if( computedRisk < 5 ) refText = "LowRiskLabel";

			return refText;
		}

		/// <summary>
		/// Returns the age in whole years
		/// </summary>
		/// <param name="birthDate">Birth date</param>
		/// <param name="examDate">Date of computation</param>
		/// <returns>an int value denoting the age in years</returns>
		public static int YearsOld( DateTime birthDate, DateTime examDate ) {
			// Counts whole months, then drops one if the day of the month has not been reached.
			// Born 15 March 1960 with an exam on 10 March 2020 gives 720 - 1 = 719 months, which
			// is 59 years.
			int months = ( 12 * ( examDate.Year - birthDate.Year ) ) + ( examDate.Month - birthDate.Month );
			if( examDate.Day < birthDate.Day ) months--;
			int age = months / 12;
			return age;
		}

		public static string GetAppSetting( string key ) {
			string ret;
			// Missing keys give string.Empty rather than null, so callers can split the result
			// directly.
			if( ( ret = ConfigurationManager.AppSettings[ key ] ) == null ) {
				return string.Empty;
			}
			return ret;
	    }
    }
}
