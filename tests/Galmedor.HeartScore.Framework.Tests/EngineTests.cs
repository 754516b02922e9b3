/*
 * Checks the Engine that turns an examined session into advice. LoadAdvice fills session.advice
 * with texts keyed by section names such as ICholesterol or GSBP, and AdvicePatient and
 * AdviceGuidelines then assemble HTML from those texts and the formula's numbers. Every page test
 * calls LoadAdvice before building a page, while RelativeRiskMessage is asserted on a fresh
 * Engine. The expected risk of 20%, relative risk of 7 and risk age of 90 match those FormulaTests
 * asserts for the same male smoker of 60 with pressure 160 and cholesterol 7 under europehigh.
 */
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class EngineTests
    {
        [Fact]
        public void LoadAdvice_PicksTheTextOnEachSideOfTheGoalAndOfFivePercent()
        {
            // The high case is above both goals, 140 mmHg and 5 mmol/L. The low case sits exactly
            // on them, which the advice counts as at or below. The mgdl case repeats the low one
            // with cholesterol shown in mg/dl, where 5 mmol/L reads as 185.
            Session high = Examination.Create("europehigh", "Male", 60, 160, 7, 1);
            Session low = Examination.Create("europehigh", "Female", 45, 140, 5, 0);
            Session mgdl = Examination.Create("europehigh", "Female", 45, 140, 5, 0);
            mgdl.formula.CholesterolUnitDisplay = "mg/dl";

            new Engine(high).LoadAdvice();
            new Engine(low).LoadAdvice();
            new Engine(mgdl).LoadAdvice();

            Assert.Contains("7 mmol/L is above the goal of 5 mmol/L", (string)high.advice["ICholesterol"]);
            Assert.Contains("160 mmHg is above the goal of 140 mmHg", (string)high.advice["ISBP"]);
            Assert.Contains("5 mmol/L is at or below the goal", (string)low.advice["ICholesterol"]);
            Assert.Contains("140 mmHg is at or below the goal", (string)low.advice["ISBP"]);
            // GCholesterol is chosen by total risk, not by the cholesterol value: the high
            // patient's 20% falls on the 5% or more side, and the low patient on the below 5%
            // side.
            Assert.Contains("5% or more", (string)high.advice["GCholesterol"]);
            Assert.Contains("below 5%", (string)low.advice["GCholesterol"]);
            Assert.Contains("Patient value: 185 mg/dl, goal: 185 mg/dl.", (string)mgdl.advice["GCholesterol"]);
            Assert.Contains("LabelBloodPressureAboveGuideLinePic1.jpg", (string)high.advice["GSBP"]);
            // Once every 5% is removed, no percent sign may remain in the pressure guideline text.
            Assert.DoesNotContain("%", ((string)high.advice["GSBP"]).Replace("5%", ""));
        }

        [Fact]
        public void AdvicePatient_WritesTheExaminationRiskAdviceAndCharts()
        {
            Session session = Examination.Create("europehigh", "Male", 60, 160, 7, 1);
            Engine engine = new Engine(session);
            engine.LoadAdvice();

            string page = engine.AdvicePatient(1, "pie labels", "bar labels", Formula.EnumFormula.Classic);

            Assert.StartsWith("<html>", page);
            Assert.Contains("<td>Jane Doe</td>", page);
            Assert.Contains("<td>160 mmHg</td><td>140 mmHg or less</td>", page);
            Assert.Contains("<td>7 mmol/L</td><td>5 mmol/L or less</td>", page);
            // Exam risk 20% and goal risk 5% sit side by side in one table row; the relative risk
            // of 7 and risk age of 90 appear in the sentences that follow.
            Assert.Contains("<td>20%</td><td>5%</td>", page);
            Assert.Contains("Your risk is high: 20% of people", page);
            Assert.Contains("your risk will fall to 5%", page);
            Assert.Contains("Your risk of 20% is high; it is 7 times", page);
            Assert.Contains("a person of 90 years", page);
            Assert.Contains("is above the goal of 140 mmHg", page);
            Assert.Contains("Stopping smoking is the most effective", page);
            // Each chart file is embedded as an image, and the next cell holds the label text
            // passed in for it.
            Assert.Contains("<img src='" + session.FileBarChart + "'/></td><td>bar labels", page);
            Assert.Contains("<img src='" + session.FilePieChart + "'/></td><td>pie labels", page);
            // Age 60, pressure 160 and cholesterol 7 all lie inside the chart, so no Alerts
            // section is written.
            Assert.DoesNotContain("Alerts", page);
            Assert.EndsWith("</html>", page);
        }

        [Fact]
        public void AdvicePatient_AlertsWhenTheValuesLeaveTheChart()
        {
            // The old patient passes all three chart limits of 65 years, 180 mmHg and 8 mmol/L.
            // The young one is under 40 but inside the pressure and cholesterol limits, so only
            // the age alert and the relative risk hint appear for her.
            Session old = Examination.Create("europehigh", "Male", 70, 190, 9, 0);
            Session young = Examination.Create("europehigh", "Female", 30, 120, 4, 0);

            string oldPage = PatientPage(old);
            string youngPage = PatientPage(young);

            Assert.Contains("<h2>Alerts</h2>", oldPage);
            Assert.Contains("patients up to 65 years", oldPage);
            Assert.Contains("over 180 mmHg", oldPage);
            Assert.Contains("over 8 mmol/L", oldPage);
            Assert.DoesNotContain("of 40 years and over", oldPage);
            Assert.Contains("of 40 years and over", youngPage);
            Assert.Contains("relative risk tells more", youngPage);
            Assert.DoesNotContain("over 180 mmHg", youngPage);
            Assert.DoesNotContain("over 8 mmol/L", youngPage);
        }

        /// <summary>
        /// The four cases cover each branch of the message: high risk with a relative risk of 7;
        /// high risk from age alone with the factors at the goals; low risk with the factors in
        /// order; and low risk now but with a relative risk of 4 from pressure 150 and cholesterol
        /// 7.
        /// </summary>
        [Theory]
        [InlineData("Male", 60, 160, 7, 1, "Your risk of 20% is high; it is 7 times")]
        [InlineData("Male", 65, 140, 5, 0, "Your risk of 8% is high because of your age")]
        [InlineData("Female", 50, 120, 4, 0, "Your risk of 1% is low, and your risk factors are in order")]
        [InlineData("Female", 50, 150, 7, 0, "Your risk of 1% is low now, but it is 4 times")]
        public void RelativeRiskMessage_FitsTheRiskAndTheFactors(string sex, int age, int sbp, double cholesterol, int smoker, string expected)
        {
            Session session = Examination.Create("europehigh", sex, age, sbp, cholesterol, smoker);

            Assert.StartsWith(expected, new Engine(session).RelativeRiskMessage());
        }

        [Fact]
        public void AdviceGuidelines_HoldsEachSectionWithItsBookmark()
        {
            // Height 180 cm and weight 81 kg give a BMI of 81 / 1.8² = 25.0, the 25 that the BMI
            // text quotes.
            Session session = Examination.Create("europehigh", "Male", 60, 160, 7, 1);
            session.formula.ExamHeight = 180;
            session.formula.ExamWeight = 81;
            Engine engine = new Engine(session);
            engine.LoadAdvice();

            // One engine builds both texts, and the link base passed in is expected back inside
            // the guideline hrefs of the classic text.
            string classic = engine.AdviceGuidelines(Formula.EnumFormula.Classic, true, "http://escardio.invalid/");
            string bmi = engine.AdviceGuidelines(Formula.EnumFormula.BMI, false, "http://escardio.invalid/");

            foreach (string section in new[] { "GAbout", "GSmoker", "GSBP", "GCholesterol", "GPriorities", "GDiet", "GStrategies", "GScore" })
            {
                string title = session.Translate(section);
                Assert.Contains("<a href=\"#" + section + "\">" + title + "</a>", classic);
                // Each section needs a table-of-contents link to its bookmark and the bookmark
                // itself. The bookmark is followed by the translated title and then exactly the
                // advice text LoadAdvice stored under that key.
                Assert.Contains("<a name=\"" + section + "\"></a><h2>" + title + "</h2>" + session.advice[section], classic);
            }
            Assert.Contains("The SCORE model estimates", classic);
            Assert.Contains("href=\"http://escardio.invalid/guidelines-surveys/", classic);
            Assert.DoesNotContain("GBMIIntro", classic);
            Assert.StartsWith("<html>", classic);

            foreach (string section in new[] { "GBMIIntro", "GSmoker", "GBMIBodyWeight", "GBMIPhysicalActivity" })
            {
                Assert.Contains("<a name=\"" + section + "\"></a><h2>" + session.Translate(section) + "</h2>", bmi);
            }
            Assert.Contains("The total risk of 20 % takes", bmi);
            Assert.Contains("the patient is at 25", bmi);
            Assert.DoesNotContain("GDiet", bmi);
            // The BMI call, made with false, returns text that opens at <h1> where the classic
            // call opens at <html>, and it holds none of the classic-only sections.
            Assert.StartsWith("<h1>", bmi);
        }

        /// <summary>
        /// Builds a patient page for the alert test with index 0, empty label texts and the extra
        /// flag false, after LoadAdvice has filled the texts.
        /// </summary>
        private static string PatientPage(Session session)
        {
            Engine engine = new Engine(session);
            engine.LoadAdvice();
            return engine.AdvicePatient(0, "", "", false, Formula.EnumFormula.Classic);
        }
    }
}
