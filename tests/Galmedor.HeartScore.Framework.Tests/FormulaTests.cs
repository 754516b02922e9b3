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
    }
}
