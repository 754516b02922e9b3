using Galmedor.HeartScore.Framework.Classes;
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
            Formula formula = Examination.Create(version, "Male", 60, 160, 7, 1).formula;

            Assert.Equal(examRisk, formula.ExamRisk);
            Assert.Equal(goalRisk, formula.GoalRisk);
            Assert.Equal(7, formula.RelativeRisk);
            Assert.Equal(riskAge, formula.ExamRiskAge);
        }

        [Fact]
        public void ComputeRisks_ClampsAgeSbpAndCholesterolToTheChart()
        {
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
            Formula formula = Examination.Create("europelow", "Female", 40, 120, 4, 0).formula;

            Assert.Equal(1, formula.ExamRisk);
            Assert.Equal(1, formula.GoalRisk);
        }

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
