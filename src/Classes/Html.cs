/*
 * Builds the HTML for a printable patient report by joining strings. Static helpers produce the
 * page frame, separators and bookmark anchors. Instance methods take translations, patient and
 * exam values from session.formula, advice texts and image paths from the Session given to the
 * constructor. PatientAdvice assembles the main body: a row of jump links, the ExaminationValues
 * table, alerts, risk charts, advice and closing notes. A full page is PageStart, then a body,
 * then PageEnd, as Note shows; BookMarkFrom links jump to BookMarkTo anchors that use the same
 * label.
 */
using System;
using System.Linq;
using System.Text;
using Galmedor.HeartScore.Framework.Helpers;
using static Galmedor.HeartScore.Framework.Helpers.Formula;

namespace Galmedor.HeartScore.Framework.Classes {
	/// <summary>
	/// Only the static helpers work without a Session; every instance method reads from the session
	/// field.
	/// </summary>
	public class Html {

		/// <summary>
		/// PageStart writes an anchor with this label at the top of every page body, so a
		/// BookMarkFrom link with the same label jumps back to the top.
		/// </summary>
		public const string HOME_KEY = "home";

		/// <summary>
		/// Supplies translated text, the formula values, the advice entries and the image and chart
		/// paths used by all instance methods.
		/// </summary>
		private Session session;

		public Html( Session session ) {
			this.session = session;
		}

		/// <summary>
		/// Only the exact value 1 gives the translated Yes; 0, 2, -1 or any other value gives No.
		/// </summary>
		public string YesNo( int value ) {
			if( value == 1 ) {
				return session.Translate( "Yes" );
			}
			return session.Translate( "No" );
		}

		/// <summary>
		/// Makes an in-page link to "#label"; it works only if the same page also has BookMarkTo
		/// with the identical label string.
		/// </summary>
		public static string BookMarkFrom( string label, string text ) {
			return "<a href=\"#" + label + "\">" + text + "</a>";
		}

		public static string BookMarkTo( string label ) {
			return "<a name=\"" + label + "\"></a>";
		}

		/// <summary>
		/// Wraps arbitrary HTML in a complete page with an empty title, using filesPath as the
		/// stylesheet folder.
		/// </summary>
		public static string Note(string text, string filesPath) {
			StringBuilder html = new StringBuilder();
			html.Append(Html.PageStart("", filesPath));
			html.Append("<div class='notes'>");
			html.Append(text);
			html.Append("</div>");
			html.Append(Html.PageEnd());

			return html.ToString();
		}

		/// <summary>
		/// cssFilePath is a folder prefix joined directly to "style.css", so it must end in a
		/// separator, e.g. "files/" gives "files/style.css" while "files" gives "filesstyle.css".
		/// The output opens html and body, so it must be followed by PageEnd.
		/// </summary>
		public static string PageStart(string title, string cssFilePath) {
			StringBuilder html = new StringBuilder();
			html.Append("<html>");
			html.Append("<head>");
			html.Append("<link rel='stylesheet' type='text/css' href='" + cssFilePath + "style.css'/>");
			html.Append("<title>");
			html.Append(title);
			html.Append("</title>");
			html.Append("</head>");
			html.Append("<body>");
			html.Append(Html.BookMarkTo(HOME_KEY));
			return html.ToString();
		}

		/// <summary>
		/// Closes the body and html elements that PageStart opened.
		/// </summary>
		public static string PageEnd() {
			StringBuilder html = new StringBuilder();
			html.Append("</body>");
			html.Append("</html>");

			return html.ToString();
		}

		/// <summary>
		/// Placed between bookmark links so that consecutive links read as "A | B | C".
		/// </summary>
		public static string BookMarkSeperator() {
			return " | ";
		}

		/// <summary>
		/// Both images are found by prefixing session.FilesImagePath, which therefore needs a
		/// trailing separator, as in PageStart.
		/// </summary>
		public string PageBanner() {
			StringBuilder html = new StringBuilder();
			html.Append("<table width='95%'>");
			html.Append("<tr>");
			html.Append("<td align='left'>");
			html.Append("<img src='" + session.FilesImagePath + "logoHeartscore.jpg' alt='HeartScore'/>");
			html.Append("</td>");
			html.Append("<td align='right'>");
			html.Append("<img src='" + session.FilesImagePath + "esc_eacpr_logo.gif' alt='HeartScore'/>");
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("</table>");
			return html.ToString();
		}

		public string H1(string text) {
			StringBuilder html = new StringBuilder();
			html.Append("<h1>");
			html.Append(text);
			html.Append("</h1>");

			return html.ToString();
		}

		public string H2(string text) {
			StringBuilder html = new StringBuilder();
			html.Append("<h2>");
			html.Append(text);
			html.Append("</h2>");

			return html.ToString();
		}

		public string H3(string text) {
			StringBuilder html = new StringBuilder();
			html.Append("<h3>");
			html.Append(text);
			html.Append("</h3>");

			return (html.ToString());
		}

		/// <summary>
		/// Writes a patient block (date, name, age, sex) and then a three-column table of risk
		/// factor, exam value and goal. For BMI, the blood pressure and cholesterol rows are
		/// replaced by height, weight and BMI. The smoker and total-risk rows appear in both modes.
		/// </summary>
		public string ExaminationValues( EnumFormula formulaType ) {
			StringBuilder html = new StringBuilder();
			html.Append(H2(session.Translate("ExaminationData")));
			html.Append("<p>");
			html.Append("<table>");
			html.Append("<tr>");
			html.Append("<td>");
			html.Append(session.Translate("ExaminationDate"));
			html.Append("</td>");
			html.Append("<td>");
			// Without a format provider the month name comes from the current culture, e.g. "05
			// March 2024" in an English culture.
			html.Append(session.formula.ExaminationDate.ToString("dd MMMM yyyy"));
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("<tr>");
			html.Append("<td>");
			html.Append(session.Translate("patientName"));
			html.Append("</td>");
			html.Append("<td>");
			html.Append(session.formula.PatientName);
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("<tr>");
			html.Append("<td>");
			html.Append(session.Translate("ageLabel"));
			html.Append("</td>");
			html.Append("<td>");
			// Shows the age followed by the birth month and year, e.g. age 54 born in March 1970
			// gives "54 (3/1970)".
			html.Append(session.formula.PatientAge.ToString() + " (" + session.formula.PatientDOB.Month.ToString() + "/" + session.formula.PatientDOB.Year.ToString() + ")");
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("<tr>");
			html.Append("<td>");
			html.Append(session.Translate("sexeLabel"));
			html.Append("</td>");
			html.Append("<td>");
			// The enum member name of PatientSex is used as the translation key.
			html.Append(session.Translate(session.formula.PatientSex.ToString()));
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("</table>");
			html.Append("<table width='100%' id='tableStyle'>");
			html.Append("<tr>");
			html.Append("<th width='33%'>");
			html.Append(session.Translate("riskFactors"));
			html.Append("</td>");
			html.Append("<th width='33%'>");
			html.Append(session.Translate("examinationLabel"));
			html.Append("</td>");
			html.Append("<th width='33%'>");
			html.Append(session.Translate("goalLabel"));
			html.Append("</td>");
			html.Append("</tr>");

			if( formulaType != EnumFormula.BMI ) {

				html.Append("<tr>");
				html.Append("<td>");
				html.Append(session.Translate("sbpLabel"));
				html.Append("</td>");
				html.Append("<td>");
				html.Append(session.formula.ExamSbp.ToString() + " " + session.formula.SbpUnitDefault);
				html.Append("</td>");
				html.Append("<td>");
				// The "orLess" translation is a composite format whose {0} receives the goal value
				// and unit text.
				html.AppendFormat(session.Translate("orLess"), session.formula.GoalSbp + " " + session.formula.SbpUnitDefault);
				html.Append("</td>");
				html.Append("</tr>");

				html.Append("<tr>");
				html.Append("<td>");
				html.Append(session.Translate("cholesterolLabel"));
				html.Append("</td>");
				html.Append("<td>");
				// Cholesterol is formatted in the display unit only; false suppresses the
				// bracketed value in the other unit.
				html.Append(Converters.CholesterolValueString(session.formula.ExamCholesterol, session.formula.CholesterolUnitDisplay, false));
				html.Append("</td>");
				html.Append("<td>");
				html.AppendFormat(session.Translate("orLess"), Converters.CholesterolValueString(session.formula.GoalCholesterol, session.formula.CholesterolUnitDisplay, false));
				html.Append("</td>");
				html.Append("</tr>");

				// The HDL row is written only for a positive value, so a value of 0 leaves the row
				// out.
				if( session.formula.ExamCholHDL > 0.00 ) {
					html.Append("<tr>");
					html.Append("<td>");
					html.Append(session.Translate("hdlLabel"));
					html.Append("</td>");
					html.Append("<td>");
					html.Append(Converters.CholesterolValueString(session.formula.ExamCholHDL, session.formula.CholesterolUnitDisplay, false));
					html.Append("</td>");
					html.Append("<td>");
					html.AppendFormat(session.Translate("greaterThan"), Converters.CholesterolValueString(session.formula.GoalHDL, session.formula.GoalUnit, false));
					html.Append("</td>");
					html.Append("</tr>");
				}
			} else {
				html.Append("<tr>");
				html.Append("<td>");
				html.Append(session.Translate("heightLabel"));
				html.Append("</td>");
				html.Append("<td>");
				// Height and weight are printed as stored with fixed unit suffixes, and their goal
				// cells are left empty.
				html.Append(session.formula.ExamHeight + " cm");
				html.Append("</td>");
				html.Append("<td>");
				html.Append("</td>");
				html.Append("</tr>");

				html.Append("<tr>");
				html.Append("<td>");
				html.Append(session.Translate("weightLabel"));
				html.Append("</td>");
				html.Append("<td>");
				html.Append(session.formula.ExamWeight + " kg");
				html.Append("</td>");
				html.Append("<td>");
				html.Append("</td>");
				html.Append("</tr>");

				html.Append("<tr>");
				html.Append("<td>");
				html.Append(session.Translate("LabelBMI"));
				html.Append("</td>");
				html.Append("<td>");
				// Rounded to one decimal, e.g. 27.46 becomes 27.5. The goal column is the fixed
				// range "20-25".
				html.Append(Math.Round(session.formula.ExamBMI, 1));
				html.Append("</td>");
				html.Append("<td>");
				html.Append("20-25");
				html.Append("</td>");
				html.Append("</tr>");
			}

			html.Append("<tr>");
			html.Append("<td>");
			html.Append(session.Translate("smokerLabel"));
			html.Append("</td>");
			html.Append("<td>");
			html.Append(YesNo(session.formula.ExamSmoker));
			html.Append("</td>");
			html.Append("<td>");
			html.Append(YesNo(session.formula.GoalSmoker));
			html.Append("</td>");
			html.Append("</tr>");
			// The row class name must match the stylesheet loaded by PageStart for this row to be
			// styled.
			html.Append("<tr class='resulatTable'>");
			html.Append("<td>");
			html.Append(session.Translate("totalCVDRisk") + "*");
			html.Append("</td>");
			html.Append("<td>");
			html.Append(session.formula.ExamRisk.ToString() + "%");
			html.Append("</td>");
			html.Append("<td>");
			// When the goal risk is above the exam risk, the goal is worded through "orLess". For
			// example, exam 3 and goal 4 gives the "orLess" text with "4%". Otherwise, such as
			// exam 7 and goal 4, the bare "4%" is shown.
			if (session.formula.GoalRisk > session.formula.ExamRisk) {
				html.AppendFormat(session.Translate("orLess"), session.formula.GoalRisk.ToString() + "%");
			}
			else {
				html.Append(session.formula.GoalRisk.ToString() + "%");
			}
			
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("</table>");
			// This footnote explains the asterisk added to the total-risk label.
			html.Append("<i>");
			html.Append("* ");
			html.Append(session.Translate("riskExplainLabel"));
			html.Append("</i>");
			// Only in BMI mode, an extra note follows the footnote.
			if (formulaType == EnumFormula.BMI) {
				html.Append("<br/><br/>");
				html.Append(session.Translate("BMIFullRiskIsBetter"));
			}
			html.Append("</p>");

			return (html.ToString());
		}

		/// <summary>
		/// Returns the report body as a StringBuilder so callers can add to it. chartLabelsBar,
		/// chartLabelsPie, relativeRiskMessage and riskAge are ready-made HTML inserted as given.
		/// chartLabelsPieCount only decides whether the distribution link and section appear.
		/// session.formula.DoctorsComments must not be null, because Trim is called on it.
		/// </summary>
		public StringBuilder PatientAdvice(int chartLabelsPieCount, string chartLabelsPie, string chartLabelsBar, string relativeRiskMessage, string riskAge, EnumFormula formulaType) {

			StringBuilder html = new StringBuilder();
			html.Append(H2(session.Translate("whatCVD")));
			html.Append("<p>");
			html.Append(session.Translate("whatCVD2"));
			html.Append("</p>");
			html.Append("<br />");
			// This link row points at anchors written further down with BookMarkTo under the same
			// labels. The distribution and doctor's comments links are added only under the same
			// tests that decide whether that content appears.
			html.Append(BookMarkFrom("actualTotalCVDLabel", session.Translate("actualTotalCVDLabel")));
			if( chartLabelsPieCount != 0 ) {
				html.Append(BookMarkSeperator());
				html.Append(BookMarkFrom("DistributionOfModifiableRiskFactors", session.Translate("DistributionOfModifiableRiskFactors")));
			}
			html.Append(BookMarkSeperator());
			html.Append(BookMarkFrom("personalizedAdvices", session.Translate("personalizedAdvices")));
			if( session.formula.DoctorsComments.Trim().Length != 0 ) {
				html.Append(BookMarkSeperator());
				html.Append(BookMarkFrom("DoctorsComments", session.Translate("DoctorsComments")));
			}

			html.Append(ExaminationValues(formulaType));

			// Alerts are collected in a separate builder, so the Alerts heading appears only when
			// at least one limit is crossed.
			StringBuilder alerts = new StringBuilder();

			// Below the minimum age, the limit goes into the message's {0} and an explanation of
			// relative risk follows.
			if (session.formula.PatientAge < Limits.MINAGE) {
				alerts.Append("<p>");
                alerts.AppendFormat(session.Translate("AgeBelowLimit"), Limits.MINAGE);
				alerts.Append("</p>");
				alerts.Append("<p>");
				alerts.Append(session.Translate("relativeRiskExplanation"));
				alerts.Append("</p>");

			}

			if (session.formula.PatientAge > Limits.MAXAGE) {
				alerts.Append("<p>");
				alerts.AppendFormat(session.Translate("AgeOverLimit"), Limits.MAXAGE);
				alerts.Append("</p>");
			}

			if( session.formula.ExamSbp > Limits.SBPExamMax ) {
				alerts.Append("<p>");
				alerts.AppendFormat(session.Translate("SBPOverLimit"), Limits.SBPExamMax);
				alerts.Append("</p>");	
			}

			// The limit is converted to the patient's display unit, so the alert reads in the same
			// unit as the table.
			if( session.formula.ExamCholesterol > Limits.ExamCholesterolMax ) {
				alerts.Append("<p>");
				alerts.AppendFormat( session.Translate("CholesterolOverLimit"), Converters.CholesterolValueString( Limits.ExamCholesterolMax, session.formula.CholesterolUnitDisplay, false ) );
				alerts.Append("</p>");
			}

			if( alerts.Length > 0 ) {
				html.Append( this.H2( session.Translate( "Alerts" ) ) );
				html.Append("<p>");
                html.AppendFormat("<div class='alert'>{0}</div>", alerts.ToString());
				html.Append("</p>");
			}

			// The total-risk section, its bar chart and the distribution section are written only
			// when the formula type is not BMI.
			if( formulaType != EnumFormula.BMI ) {

				html.Append(BookMarkTo("actualTotalCVDLabel"));
				html.Append( this.H2( session.Translate( "actualTotalCVDLabel" ) ) );
				html.Append("<p>");
				// The {0} placeholder gets the translated label from Misc.GetRiskLabel, which is
				// the high label at 5 or above and the low label below that, and {1} gets the
				// risk. For example, 7 gives the high label and 7.
				html.Append(string.Format(session.Translate("cvdExplanation"), session.Translate(Misc.GetRiskLabel(session.formula.ExamRisk)), session.formula.ExamRisk));
				html.Append("</p>");
				// The goal-risk paragraph appears only when the exam risk is above the goal risk.
				if( session.formula.ExamRisk > session.formula.GoalRisk ) {
					html.Append("<p>");
					html.Append(string.Format(session.Translate("cvdExplanation2"), session.formula.GoalRisk));
					html.Append("</p>");
				}
				html.Append("<table>");
				html.Append("<tr>");
				html.Append("<td>");
				// The chart image is read from the path in session.FileBarChart, and the caller's
				// bar labels are placed beside it.
				html.Append("<img src='" + session.FileBarChart + "'/>");
				html.Append("</td>");
				html.Append("<td>");
				html.Append(chartLabelsBar);
				html.Append("</td>");
				html.Append("</tr>");
				html.Append("</table>");
				html.Append("<p>");
				html.Append(relativeRiskMessage);
				html.Append("</p>");

				// The risk-age paragraph needs the exam risk above the goal, plus smoking,
				// cholesterol of at least 5 or SBP of at least 140. The rounded risk age must also
				// be at least the real age. For example, a risk age of 61.6 rounds to 62 and is
				// shown for a patient aged 60 but not for one aged 63.
				if (session.formula.ExamRisk > session.formula.GoalRisk) {
					if (session.formula.ExamSmoker != 0 || session.formula.ExamCholesterol >= 5 || session.formula.ExamSbp >= 140) {
						if ((int)Math.Round(session.formula.ExamRiskAge, 0) >= session.formula.PatientAge) {
							html.Append("<p>");
							html.Append(riskAge);
							html.Append("</p>");
						}						
					}
				}

				if (chartLabelsPieCount != 0) {
					html.Append(BookMarkTo("DistributionOfModifiableRiskFactors"));
					html.Append(this.H2(session.Translate("DistributionOfModifiableRiskFactors")));
					html.Append("<p>");
					html.Append(session.Translate("distributionExplanationLabel"));
					html.Append("</p>");
					html.Append("<table>");
					html.Append("<tr>");
					html.Append("<td>");
					html.Append("<img src='" + session.FilePieChart + "'/>");
					html.Append("</td>");
					html.Append("<td>");
					html.Append(chartLabelsPie.ToString());
					html.Append("</td>");
					html.Append("</tr>");
					html.Append("</table>");
				}
			}
			html.Append(BookMarkTo("personalizedAdvices"));
			html.Append(this.H2(session.Translate("personalizedAdvices")));
			html.Append("<p>");
			html.Append(session.Translate( "PersoAdviceWalk" ));
			html.Append("<br />");
			// Smoking advice is optional and is written only when the advice entry exists.
			if( session.advice[ "ISmoker" ] != null ) {
				html.Append(this.H3(session.Translate("smokerLabel")));
				html.Append(session.advice["ISmoker"].ToString());
			}
			// Outside BMI mode the ISBP and ICholesterol entries must exist, because ToString is
			// called on them without a null check.
			if( formulaType != EnumFormula.BMI ) {
				html.Append(this.H3(session.Translate("sbpLabel")));
				html.Append(session.advice["ISBP"].ToString());
				html.Append(this.H3(session.Translate("cholesterolLabel")));
				html.Append(session.advice["ICholesterol"].ToString());
				html.Append("</p>");
				html.Append(this.H3(session.Translate("hdlLabel")));
				html.Append("<p>");
				html.Append(session.Translate("hdlLabel2"));
				html.Append("</p>");
			}

			// In BMI mode the IBMI entry must exist. The extra "not normal" text appears from a
			// BMI of 25 upward, e.g. 25.0 shows it and 24.9 does not.
			if( formulaType == EnumFormula.BMI ) {
				html.Append(this.H3(session.Translate("LabelBMI")));
				html.Append("<br />");
				html.Append(session.advice["IBMI"].ToString());
				if( session.formula.ExamBMI >= 25 ) {
					html.Append( session.Translate( "LabelBMINotNormal" ) );
					html.Append("<br />");
				}
			}

			// Applies in every mode: a goal cholesterol above 5.0 adds this note, while exactly
			// 5.0 does not.
			if( session.formula.GoalCholesterol > 5.0 ) {
				html.Append( session.Translate( "CholesterolGoalGreaterThanExamValue" ) );
			}

			// The anchor and heading are always written, so the top link has a target when
			// comments exist. The comment text itself appears only when it is non-blank.
			html.Append(BookMarkTo("DoctorsComments"));
			html.Append(this.H2(session.Translate("DoctorsComments")));
			if( session.formula.DoctorsComments.Trim().Length > 0 ) {
				html.AppendFormat("<p>");
				html.Append(session.formula.DoctorsComments);
				html.AppendFormat("</p>");
			}
			html.Append("<p>");
			// Leaves an editable text box after the label, for the next appointment to be filled
			// in on the page.
			html.Append(session.Translate("nextAppointment") + ": <INPUT type='text' size='57' class='comments'>");
			html.Append("</p>");

			html.Append("<p>");
            html.Append(session.Translate("endText"));
			html.Append("</p>");

            html.Append("<p class='disclaimer'>");
			html.Append(session.Translate("printOutDisclaimer"));
			html.Append("</p>");

            return (html);
		}

		/// <summary>
		/// Places both charts side by side: the bar image and its labels in the left column, the
		/// pie image and its labels in the right. The label strings are inserted as given.
		/// </summary>
		public StringBuilder Charts(string chartLabelsPie, string chartLabelsBar) {
			StringBuilder html = new StringBuilder();

			html.Append("<table>");
			html.Append("<tr>");
			html.Append("<td>");
			html.Append(session.Translate("distribution"));
			html.Append("</td>");
			html.Append("<td>");
			html.Append(session.Translate("risk"));
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("<tr>");
			html.Append("<td>");
			html.Append("<img src='" + session.FileBarChart + "'/>");
			html.Append("</td>");
			html.Append("<td>");
			html.Append("<img src='" + session.FilePieChart + "'/>");
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("<tr>");
			html.Append("<td align='left'>");
			html.Append(chartLabelsBar);
			html.Append("</td>");
			html.Append("<td align='left'>");
			html.Append(chartLabelsPie);
			html.Append("</td>");
			html.Append("</tr>");
			html.Append("</table>");
			
			
			return html;
		}

	}
}
