/*
 * Turns the risk results held in the shared Session into translated text and HTML pages. RiskAge
 * and RelativeRiskMessage fill translated templates with values from session.formula, and
 * AdvicePatient passes both into a patient page built by Html.PatientAdvice. LoadAdvice fills
 * session.advice with advice and guideline texts and replaces their placeholders. AdviceGuidelines
 * and GetAdviceGuidelines then read that dictionary to build a list of in-page links followed by
 * the matching sections, so LoadAdvice has to run first on the same session. Each method reads
 * session.formula when it is called, so the output reflects the values present at that moment.
 */
using System;
using System.Text;

using Galmedor.HeartScore.Framework.Helpers;
using Galmedor.HeartScore.Framework.Entities;

namespace Galmedor.HeartScore.Framework.Classes
{
	/// <summary>
	/// Summary description for Engine.
	/// </summary>
	public class Engine
	{

        /// <summary>
        /// Image block template with two placeholders. The static fields below fill %IMAGENAME%,
        /// but %IMAGEPATH% stays in the text until LoadAdvice replaces it with
        /// session.FilesImagePath.
        /// </summary>
        private const string IMAGE_TAG = "<div align=\"center\" style=\"padding-bottom: 10px;\">"
                                       + "<img alt=\"figure\" src=\"%IMAGEPATH%%IMAGENAME%\"/></div>";

        /// <summary>
        /// Still contains %IMAGEPATH%, which LoadAdvice replaces after inserting this tag into
        /// advice texts.
        /// </summary>
        private static readonly string BLOOD_PRESSURE_ABOVE_PIC_1 = IMAGE_TAG
                                       .Replace(@"%IMAGENAME%", @"LabelBloodPressureAboveGuideLinePic1.jpg");

        private static readonly string BLOOD_PRESSURE_ABOVE_PIC_2 = IMAGE_TAG
                                       .Replace(@"%IMAGENAME%", @"LabelBloodPressureAboveGuideLinePic2.jpg");

        /// <summary>
        /// Shared state that supplies translations, formula values, paths and the advice
        /// dictionary, which LoadAdvice writes and the guideline methods read.
        /// </summary>
        private Session session;

		private Html html;

		/// <summary>
		/// Initializes a new instance of the <see cref="Engine"/> class.
		/// </summary>
		/// <param name="session">The _session.</param>
        public Engine(Session session)
		{
            this.session = session;
			html=new Html(session);
		}

		/// <summary>
		/// ExamRiskAge is rounded to a whole number with Math.Round, which rounds halves to even:
		/// 42.5 gives 42 and 43.5 gives 44.
		/// </summary>
		public string RiskAge()
		{
            string s = session.Translate( "RiskAgeAdvice");
            s = s.Replace("%RISKAGE%", Math.Round(session.formula.ExamRiskAge,0).ToString());
		
            return s;
		}

		/// <summary>
		/// Picks one of four translated messages from ExamRisk and AllFactorsAreGood, then fills
		/// %RISK% and %RELATIVE% using culture-dependent ToString. ExamRisk 6 with SBP 150 picks
		/// message 1. ExamRisk 3 with RelativeRisk 1 picks message 2, whatever the factors.
		/// ExamRisk 3 with RelativeRisk 2 and a smoker picks message 3. The threshold is inclusive,
		/// so ExamRisk 5 falls in the first two branches.
		/// </summary>
		public string RelativeRiskMessage()
		{
			string strMessage="";

            if (session.formula.ExamRisk >= 5 && AllFactorsAreGood())
				  strMessage = session.Translate("RelativeRiskMessage4");
			else if (session.formula.ExamRisk >= 5)
					strMessage = session.Translate("RelativeRiskMessage1");
            else if (session.formula.ExamRisk < 5 && (session.formula.RelativeRisk == 1 || AllFactorsAreGood()))
					strMessage = session.Translate("RelativeRiskMessage2");
				else
					strMessage = session.Translate("RelativeRiskMessage3");

            strMessage = strMessage.Replace("%RISK%", session.formula.ExamRisk.ToString());
            strMessage = strMessage.Replace("%RELATIVE%", session.formula.RelativeRisk.ToString());

			return strMessage;
		}

		/// <summary>
		/// True only when all three limits hold, each inclusive. SBP 140 with cholesterol 5 and
		/// smoker value 0 passes, but SBP 141 or smoker value 1 fails.
		/// </summary>
		private bool AllFactorsAreGood()
		{
			if ( session.formula.ExamSbp <= 140 && session.formula.ExamCholesterol <=5 && session.formula.ExamSmoker == 0 )
				return true;
			else
				return false;
		}

		public void LoadAdvice()
		{
			session.advice =new Dictionnary();
            // Each factor's text is looked up with its exam value, its goal and ExamRisk. BMI uses
            // a separate lookup that takes only ExamBMI.
            session.advice.Add("ICholesterol", session.currentVersion.GetAdvice("Cholesterol", session.formula.ExamCholesterol, session.formula.GoalCholesterol, session.formula.ExamRisk));
            session.advice.Add("ISBP", session.currentVersion.GetAdvice("SBP", session.formula.ExamSbp, session.formula.GoalSbp, session.formula.ExamRisk));
            session.advice.Add("ISmoker", session.currentVersion.GetAdvice("Smoker", session.formula.ExamSmoker, session.formula.GoalSmoker, session.formula.ExamRisk));
            session.advice.Add("IBMI", session.currentVersion.GetAdviceBMI("BMI", session.formula.ExamBMI));

            // BMI is shown to one decimal, so 27.46 becomes 27.5.
            session.advice["IBMI"] = session.advice["IBMI"].ToString().Replace("%BMI%", Math.Round(session.formula.ExamBMI, 1).ToString());
			
            // Cholesterol is formatted by Converters.CholesterolValueString in the session's
            // display unit. SBP and smoker values are inserted with plain ToString.
            session.advice["ICholesterol"] = session.advice["ICholesterol"].ToString().Replace("%VALUE%", Helpers.Converters.CholesterolValueString(session.formula.ExamCholesterol, session.formula.CholesterolUnitDisplay, false));
            session.advice["ISBP"] = session.advice["ISBP"].ToString().Replace("%VALUE%", session.formula.ExamSbp.ToString());
			session.advice["ISmoker"]=session.advice["ISmoker"].ToString().Replace("%VALUE%", session.formula.ExamSmoker.ToString());

            session.advice["ICholesterol"] = session.advice["ICholesterol"].ToString().Replace("%GOAL%", Helpers.Converters.CholesterolValueString(session.formula.GoalCholesterol, session.formula.CholesterolUnitDisplay, false));
            session.advice["ISBP"]=  session.advice["ISBP"].ToString().Replace("%GOAL%", session.formula.GoalSbp.ToString());
            session.advice["ISmoker"] = session.advice["ISmoker"].ToString().Replace("%GOAL%", session.formula.GoalSmoker.ToString());

            session.advice.Add("GCholesterol", session.currentVersion.GetAdvice("CholesterolGuidelines", session.formula.ExamCholesterol, session.formula.GoalCholesterol, session.formula.ExamRisk));
            session.advice.Add("GSBP", session.currentVersion.GetAdvice("SBPGuidelines", session.formula.ExamSbp, session.formula.GoalSbp, session.formula.ExamRisk));
            session.advice.Add("GSmoker", session.currentVersion.GetAdvice("SmokerGuidelines", session.formula.ExamSmoker, session.formula.GoalSmoker, session.formula.ExamRisk));
            
            // These general texts are looked up with ExamRisk in the value slot and zeros for goal
            // and risk.
            session.advice.Add("GAbout", session.currentVersion.GetAdvice("aboutGuidelines", session.formula.ExamRisk, 0, 0));
            session.advice.Add("GAbout1", session.currentVersion.GetAdvice("aboutGuidelines1", session.formula.ExamRisk, 0, 0));
			session.advice.Add("GDiet", session.currentVersion.GetAdvice("dietGuidelines", session.formula.ExamRisk, 0, 0));
			session.advice.Add("GPriorities", session.currentVersion.GetAdvice("prioritiesGuidelines", session.formula.ExamRisk, 0, 0));
            session.advice.Add("GStrategies", session.currentVersion.GetAdvice("strategiesGuidelines", session.formula.ExamRisk, 0, 0));
            session.advice.Add("GScore", session.currentVersion.GetAdvice("scoreGuidelines", session.formula.ExamRisk, 0, 0));

			// The BMI labels are stored unchanged. GetAdviceGuidelines fills their %RISK% and
			// %BMI% tokens when it renders them.
			session.advice.Add("GBMIIntro", session.currentVersion.GetLabelString("LabelBMIIntro"));
			session.advice.Add("GBMIBodyWeight", session.currentVersion.GetLabelString("LabelBMIBodyWeight"));
			session.advice.Add("GBMIPhysicalActivity", session.currentVersion.GetLabelString("LabelBMIPhysicalActivity"));

            session.advice["GCholesterol"] = session.advice["GCholesterol"].ToString().Replace("%VALUE%", Converters.CholesterolValueString(session.formula.ExamCholesterol, session.formula.CholesterolUnitDisplay, false));
            session.advice["GSBP"]= session.advice["GSBP"].ToString().Replace("%VALUE%", session.formula.ExamSbp.ToString());
			session.advice["GSmoker"]=session.advice["GSmoker"].ToString().Replace("%VALUE%", session.formula.ExamSmoker.ToString());

            session.advice["GCholesterol"] = session.advice["GCholesterol"].ToString().Replace("%GOAL%", Converters.CholesterolValueString(session.formula.GoalCholesterol, session.formula.CholesterolUnitDisplay, false));
            session.advice["GSBP"] = session.advice["GSBP"].ToString().Replace("%GOAL%", session.formula.GoalSbp.ToString());
			session.advice["GSmoker"]=session.advice["GSmoker"].ToString().Replace("%GOAL%", session.formula.GoalSmoker.ToString());
		
            // Only these three texts receive picture tags. The tags must go in before the
            // %IMAGEPATH% pass below, because they carry that token themselves; reversing the
            // order would leave it in the output.
            session.advice["GCholesterol"] = session.advice["GCholesterol"].ToString().Replace("%BPABOVEPIC1%", BLOOD_PRESSURE_ABOVE_PIC_1);
            session.advice["GScore"] = session.advice["GScore"].ToString().Replace("%BPABOVEPIC1%", BLOOD_PRESSURE_ABOVE_PIC_1);
            session.advice["GSBP"] = session.advice["GSBP"].ToString().Replace("%BPABOVEPIC1%", BLOOD_PRESSURE_ABOVE_PIC_1);
			
            session.advice["GCholesterol"]=session.advice["GCholesterol"].ToString().Replace("%BPABOVEPIC2%", BLOOD_PRESSURE_ABOVE_PIC_2);
            session.advice["GScore"] = session.advice["GScore"].ToString().Replace("%BPABOVEPIC2%", BLOOD_PRESSURE_ABOVE_PIC_2);
            session.advice["GSBP"] = session.advice["GSBP"].ToString().Replace("%BPABOVEPIC2%", BLOOD_PRESSURE_ABOVE_PIC_2);

            // FilesImagePath is placed directly before the file name, so it needs its own trailing
            // separator.
            session.advice["GCholesterol"] = session.advice["GCholesterol"].ToString().Replace("%IMAGEPATH%", session.FilesImagePath);
            session.advice["GScore"] = session.advice["GScore"].ToString().Replace("%IMAGEPATH%", session.FilesImagePath);
            session.advice["GSBP"] = session.advice["GSBP"].ToString().Replace("%IMAGEPATH%", session.FilesImagePath);
		}

		/// <summary>
		/// AdviceGuidelines
		/// </summary>
		/// <param name="withBanner"></param>
		/// <returns></returns>
		public string  AdviceGuidelines(Helpers.Formula.EnumFormula formulaType, bool withBanner, string currentHeartscorePath)
		{
			// Only EnumFormula.BMI selects the BMI layout; every other formula type gets the
			// general one.
			bool isBMI=false;
			if (formulaType == Helpers.Formula.EnumFormula.BMI)
				isBMI = true;

			return AdviceGuidelines(withBanner, isBMI, currentHeartscorePath);
		}

		/// <summary>
		/// AdviceGuidelines
		/// </summary>
		/// <param name="withBanner"></param>
		/// <returns></returns>
		public string  AdviceGuidelines(bool withBanner, bool isBMI, string currentHeartscorePath)
		{
			// Builds the output in this order: the optional page wrapper, a title, links to
			// in-page anchors, an external guidelines link, and then the sections from
			// GetAdviceGuidelines. Each BookMarkFrom key matches the anchor that
			// GetAdviceGuidelineItem writes for that key. A key missing from session.advice
			// therefore leaves a link with no section.
			System.Text.StringBuilder sb=new System.Text.StringBuilder();

			// withBanner adds the page start here and the matching PageEnd at the end. Without it,
			// the result has neither.
			if (withBanner)
                sb.Append(Html.PageStart(session.Translate("guidelines"), session.FilesPath));

			sb.Append(html.H1(session.Translate("guidelines")));
			if (isBMI)
			{
                // Link labels are translated from the same keys as the section headers, so each
                // link shows its section's title.
                sb.Append(Html.BookMarkFrom("GBMIIntro", session.Translate("GBMIIntro")));
                sb.Append(Html.BookMarkSeperator());
                sb.Append(Html.BookMarkFrom("GSmoker", session.Translate("GSmoker")));
                sb.Append(Html.BookMarkSeperator());
                sb.Append(Html.BookMarkFrom("GBMIBodyWeight", session.Translate("GBMIBodyWeight")));
                sb.Append(Html.BookMarkSeperator());
                sb.Append(Html.BookMarkFrom("GBMIPhysicalActivity", session.Translate("GBMIPhysicalActivity")));
                sb.Append(Html.BookMarkSeperator());

                // currentHeartscorePath is joined directly to the relative page path, so it needs
                // a trailing slash.
                sb.Append("<a target=\"_blank\" href=\"" + currentHeartscorePath + "guidelines-surveys/esc-guidelines/Pages/cvd-prevention.aspx\">" + session.Translate("guidelines") + "</a>");

				sb.Append("<p>");
				sb.Append(session.Translate("LabelBMIBodyWeight"));
			}
			else
			{
				// GAbout1 comes first as plain text, with no header or anchor.
				sb.Append(GetAdviceGuidelineItemWithoutHeader("GAbout1"));
				sb.Append(Html.BookMarkFrom("GAbout", session.Translate("GAbout")));
				sb.Append(Html.BookMarkSeperator());
				sb.Append(Html.BookMarkFrom("GSmoker", session.Translate("GSmoker")));
				sb.Append(Html.BookMarkSeperator());
				sb.Append(Html.BookMarkFrom("GSBP", session.Translate("GSBP")));
				sb.Append(Html.BookMarkSeperator());
				sb.Append(Html.BookMarkFrom("GCholesterol", session.Translate("GCholesterol")));
                sb.Append(Html.BookMarkSeperator());
                sb.Append(Html.BookMarkFrom("GPriorities", session.Translate("GPriorities")));
				sb.Append(Html.BookMarkSeperator());
				sb.Append(Html.BookMarkFrom("GDiet", session.Translate("GDiet")));
				sb.Append(Html.BookMarkSeperator());
				sb.Append(Html.BookMarkFrom("GStrategies", session.Translate("GStrategies")));
				sb.Append(Html.BookMarkSeperator());
				sb.Append(Html.BookMarkFrom("GScore", session.Translate("GScore")));
				sb.Append(Html.BookMarkSeperator());

                sb.Append("<a target=\"_blank\" href=\"" + currentHeartscorePath + "guidelines-surveys/esc-guidelines/Pages/cvd-prevention.aspx\">" + session.Translate("guidelines") + "</a>");
			}
			
			sb.Append(GetAdviceGuidelines(isBMI));

            if (withBanner)
                sb.Append(Html.PageEnd());
			
			return sb.ToString();
		}

		/// <summary>
		/// AdvicePatient
		/// </summary>
		/// <param name="chartLabelsPieCount"></param>
		/// <param name="chartLabelsPie"></param>
		/// <param name="chartLabelsBar"></param>
		/// <param name="formulaType"></param>
		/// <returns></returns>
        public string AdvicePatient(int chartLabelsPieCount, string chartLabelsPie, string chartLabelsBar, Helpers.Formula.EnumFormula formulaType)
		{
            return AdvicePatient(chartLabelsPieCount, chartLabelsPie, chartLabelsBar, true, formulaType);
		}
		
		/// <summary>
		/// AdvicePatient
		/// </summary>
        public string AdvicePatient(int chartLabelsPieCount, string chartLabelsPie, string chartLabelsBar, bool withBanner, Helpers.Formula.EnumFormula formulaType)
		{
			// RelativeRiskMessage and RiskAge are computed during this call from the current
			// formula values. They are passed to Html.PatientAdvice together with the chart label
			// data.
			System.Text.StringBuilder sb=new System.Text.StringBuilder();

			if ( withBanner )
				sb.Append(Html.PageStart(session.Translate("PatientAdvice"), session.FilesPath));

			sb.Append(html.H1(session.Translate("PatientAdvice")));
			
            sb.Append( session.Translate("resultIntroText"));

			
			sb.Append(html.PatientAdvice( chartLabelsPieCount, chartLabelsPie, chartLabelsBar, this.RelativeRiskMessage(), this.RiskAge(), formulaType));
            
			if ( withBanner )
				sb.Append(Html.PageEnd());


			return sb.ToString();
		}

		/// <summary>
		/// Returns an anchor, a translated H2 and the stored text for one key. An absent key yields
		/// an empty string, so that section is silently left out. session.advice itself must
		/// already exist, which LoadAdvice ensures.
		/// </summary>
		private string GetAdviceGuidelineItem(string item)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();

            if (session.advice.ContainsKey(item))
            {
                sb.Append(Html.BookMarkTo(item));
                sb.Append(html.H2(session.Translate(item)));
                sb.Append(session.advice[item].ToString());
            }

			return sb.ToString();
		}
		/// <summary>
		/// Same lookup without the anchor or header; an absent key also yields an empty string.
		/// </summary>
		private string GetAdviceGuidelineItemWithoutHeader(string item)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();

            if (session.advice.ContainsKey(item))
                sb.Append(session.advice[item].ToString());

			return sb.ToString();
		}

		/// <summary>
		/// Emits the sections for one layout in a fixed order that mirrors the link list in
		/// AdviceGuidelines. The two conditions are exclusive, so exactly one block runs.
		/// </summary>
		public string GetAdviceGuidelines(bool isBMI)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder();
			if (isBMI)
			{
				// The replacements apply to the whole item string, header included, because
				// LoadAdvice stored the BMI labels with their tokens intact. %BMI% uses the same
				// one-decimal rounding as the IBMI advice.
				sb.Append(GetAdviceGuidelineItem("GBMIIntro").Replace("%RISK%", session.formula.ExamRisk.ToString()));
				sb.Append(GetAdviceGuidelineItem("GSmoker"));
				sb.Append(GetAdviceGuidelineItem("GBMIBodyWeight").Replace("%RISK%", session.formula.ExamRisk.ToString()).Replace("%BMI%", Math.Round(session.formula.ExamBMI, 1).ToString()));
				sb.Append(GetAdviceGuidelineItem("GBMIPhysicalActivity").Replace("%RISK%", session.formula.ExamRisk.ToString()));
			}

			if (!isBMI)
			{
				sb.Append(GetAdviceGuidelineItem("GAbout"));
				sb.Append(GetAdviceGuidelineItem("GSmoker"));
				sb.Append(GetAdviceGuidelineItem("GSBP"));
				sb.Append(GetAdviceGuidelineItem("GCholesterol"));
				sb.Append(GetAdviceGuidelineItem("GPriorities"));
				sb.Append(GetAdviceGuidelineItem("GDiet"));
				sb.Append(GetAdviceGuidelineItem("GStrategies"));
                sb.Append(GetAdviceGuidelineItem("GScore"));
            }
			return sb.ToString();
		}
	}
}
