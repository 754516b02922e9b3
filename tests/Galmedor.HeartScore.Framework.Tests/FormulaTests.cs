/*
 * Pins down Formula.ComputeRisks and the tables around it. Most cases take a patient from
 * Examination.Create, which loads a version's risk chart and computes the risks before returning.
 * The HDL and BMI cases instead load a tiny RiskChart from inline XML through Chart and fill a
 * bare Formula through Patient, so the expected risk can be worked out by hand. Further cases
 * cover culture independence, the lookup of risk-age items, clamping to the chart's ranges, the
 * floor of 1% and the relative risk bands.
 */
using System;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Collections;
using Galmedor.HeartScore.Framework.Entities;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class FormulaTests
    {
        [Theory]
        [InlineData("europehigh", 20, 5, 90)]
        [InlineData("europelow", 11, 3, 88)]
        public void ComputeRisks_GivesTheScoreRisks(string version, double examRisk, double goalRisk, double riskAge)
        {
            // The same patient is scored under two versions: the absolute risks and risk age
            // differ, but the relative risk is 7 in both, as GetRelativeRisk gives for 160, 7 and
            // a smoker.
            Formula formula = Examination.Create(version, "Male", 60, 160, 7, 1).formula;

            Assert.Equal(examRisk, formula.ExamRisk);
            Assert.Equal(goalRisk, formula.GoalRisk);
            Assert.Equal(7, formula.RelativeRisk);
            Assert.Equal(riskAge, formula.ExamRiskAge);
        }

        [Fact]
        public void ComputeRisks_WithoutNumberFormat_ReadsTheCholesterolBandsInAnyCulture()
        {
            Formula formula = Examination.Create("europehigh", "Male", 60, 160, 5, 1).formula;
            double riskAge = formula.ExamRiskAge;
            RiskChart chart = LocalVersion.Load("europehigh").CurrentRiskChart;

            // Under de-DE the decimal separator is a comma; with no number format passed, the risk
            // age must still equal the one computed under the starting culture.
            Examination.InCulture("de-DE", () => formula.ComputeRisks(chart, true, null));

            Assert.Equal(riskAge, formula.ExamRiskAge);
        }

        [Fact]
        public void RiskAgeItems_AreFoundByTheirAgeAndPressure()
        {
            RiskAgeItemCollection items = new RiskAgeItemCollection();
            for (int age = 40; age <= 65; age += 5)
            {
                // Each item is built with its own age in two places, so reading chol4 back as that
                // age shows that the key and SBP 120 found the item of that age and not a
                // neighbour.
                items.Add(new RiskAgeItem("Male", "No", 120, age, 0, 0, 0, 0, age), new RiskAgeKey("Male", "No", age));
            }

            for (int age = 40; age <= 65; age += 5)
            {
                Assert.Equal(age, items.GetValuesForAge(new RiskAgeKey("Male", "No", age), 120).chol4);
            }
        }

        [Fact]
        public void ComputeRisks_HDL_TakesTheNonCoronaryCoefficientsOfWomen()
        {
            // The chart holds only a female survival row for age 50 and coefficients for SBP 120,
            // which fit the patient built below: a woman aged 50 at the examination, with pressure
            // 160.
            RiskChart chart = Chart("<HDLSurvival><hdlSurvival sex=\"Female\"><item age=\"50\" CHDsurv0=\"1\" NonCHDsurv0=\"1\" CHDsurv10=\"0.99\" NonCHDsurv10=\"0.98\" /></hdlSurvival></HDLSurvival>"
                + "<HDLBetaCoeff><item name=\"FemaleCHD\" sbp120=\"0.02\" /><item name=\"FemaleNonCHD\" sbp120=\"0.01\" /></HDLBetaCoeff>");
            Formula formula = Patient("Female");
            formula.ExamSbp = 160;
            formula.ExamCholesterol = 6;
            formula.ExamCholHDL = 1;

            // Worked through: exp(0.8) is 2.2255 and 0.99 to that power is 0.9779; exp(0.4) is
            // 1.4918 and 0.98 to that power is 0.9703. Their product, 0.9489, leaves about 5.1%,
            // asserted as 5.
            Assert.Equal(Formula.EnumFormula.HDL, formula.ComputeRisks(chart, true, null));
            // 1 - 0.99^exp(0.02 * 40) * 0.98^exp(0.01 * 40)
            Assert.Equal(5, formula.ExamRisk);
        }

        [Fact]
        public void ComputeRisks_BMI_TakesTheGoalHeightAndWeight()
        {
            RiskChart chart = Chart("<BMIBaseLineSurvival><item name=\"Male\" CHD=\"0.99\" nonCHD=\"0.98\" /></BMIBaseLineSurvival>"
                + "<BMIBetasCoeff><item name=\"Obese1Male\" under575CHD=\"0.5\" under575NonCHD=\"0.5\" /></BMIBetasCoeff>");
            Formula formula = Patient("Male");
            formula.ExamHeight = 170;
            formula.ExamWeight = 100;

            // With false passed and height and weight set, the BMI formula is chosen. Worked:
            // exp(0.5) is 1.6487, and 0.99 and 0.98 to that power are 0.9836 and 0.9672, leaving
            // about 4.9%, asserted as 5. The goal gives 1 - 0.9702, about 3.0%.
            Assert.Equal(Formula.EnumFormula.BMI, formula.ComputeRisks(chart, false, null));
            // BMI 34.6: 1 - 0.99^exp(0.5) * 0.98^exp(0.5); goal of 160 cm and 59 kg, BMI 23: 1 - 0.99 * 0.98
            Assert.Equal(5, formula.ExamRisk);
            Assert.Equal(3, formula.GoalRisk);
        }

        private static RiskChart Chart(string items)
        {
            RiskChart chart = new RiskChart();
            // Wraps the given items in a RiskChart element that also carries a standard formula
            // element.
            chart.Load("<RiskChart name=\"Test\"><formula name=\"standard\" />" + items + "</RiskChart>");
            return chart;
        }

        private static Formula Patient(string sex)
        {
            Formula formula = new Formula();
            formula.PatientSex = sex;
            formula.ExaminationDate = new DateTime(2026, 6, 15);
            // Birth falls fifty years and five and a half months before the examination date, so
            // the patient is aged 50.
            formula.PatientDOB = new DateTime(1976, 1, 1);
            return formula;
        }

        [Fact]
        public void ComputeRisks_ClampsAgeSbpAndCholesterolToTheChart()
        {
            // inside sits exactly on the upper edges of age, pressure and cholesterol, and outside
            // goes one step past each. Equal results, together with the Formula getters, show the
            // values are clamped to 65, 180 and 8. At the low end, age 39 is raised to 40.
            Formula inside = Examination.Create("europehigh", "Male", 65, 180, 8, 1).formula;
            Formula outside = Examination.Create("europehigh", "Male", 66, 181, 8.1, 1).formula;
            Formula young = Examination.Create("europehigh", "Male", 39, 140, 5, 0).formula;
            Formula forty = Examination.Create("europehigh", "Male", 40, 140, 5, 0).formula;

            Assert.Equal(inside.ExamRisk, outside.ExamRisk);
            Assert.Equal(inside.ExamRiskAge, outside.ExamRiskAge);
            Assert.Equal(65, outside.FormulaAge());
            Assert.Equal(180, outside.FormulaExamSBP());
            Assert.Equal(8, outside.FormulaExamCholesterol());
            Assert.Equal(forty.ExamRisk, young.ExamRisk);
            Assert.Equal(40, young.FormulaAge());
        }

        [Fact]
        public void ComputeRisks_NeverGivesLessThanOnePercent()
        {
            // A young non-smoking woman with low values under the low-risk version: the floor of 1
            // holds for exam and goal risk alike.
            Formula formula = Examination.Create("europelow", "Female", 40, 120, 4, 0).formula;

            Assert.Equal(1, formula.ExamRisk);
            Assert.Equal(1, formula.GoalRisk);
        }

        /// <summary>
        /// The pairs 140/5 and 141/5.01 show that a band edge lies between them, since the first
        /// gives 2 and the second 3; the smoker rows read a separate, higher set of values.
        /// </summary>
        [Theory]
        [InlineData(120, 4, false, 1)]
        [InlineData(140, 5, false, 2)]
        [InlineData(141, 5.01, false, 3)]
        [InlineData(161, 7, false, 5)]
        [InlineData(100, 3, true, 2)]
        [InlineData(160, 7, true, 7)]
        [InlineData(200, 9, true, 12)]
        public void GetRelativeRisk_ReadsTheTableByBands(int sbp, double cholesterol, bool smoker, int expected)
        {
            Assert.Equal(expected, new Formula().GetRelativeRisk(sbp, cholesterol, smoker));
        }
    }
}
