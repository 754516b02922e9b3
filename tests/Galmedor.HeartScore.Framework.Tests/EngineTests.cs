using Galmedor.HeartScore.Framework.Classes;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class EngineTests
    {
        [Fact]
        public void LoadAdvice_PicksTheTextOnEachSideOfTheGoalAndOfFivePercent()
        {
            Session high = Examination.Create("europehigh", "Male", 60, 160, 7, 1);
            Session low = Examination.Create("europehigh", "Female", 45, 140, 5, 0);

            new Engine(high).LoadAdvice();
            new Engine(low).LoadAdvice();

            Assert.Contains("7 mmol/L is above the goal of 5 mmol/L", (string)high.advice["ICholesterol"]);
            Assert.Contains("160 mmHg is above the goal of 140 mmHg", (string)high.advice["ISBP"]);
            Assert.Contains("5 mmol/L is at or below the goal", (string)low.advice["ICholesterol"]);
            Assert.Contains("140 mmHg is at or below the goal", (string)low.advice["ISBP"]);
            Assert.Contains("5% or more", (string)high.advice["GCholesterol"]);
            Assert.Contains("below 5%", (string)low.advice["GCholesterol"]);
            Assert.Contains("LabelBloodPressureAboveGuideLinePic1.jpg", (string)high.advice["GSBP"]);
            Assert.DoesNotContain("%", ((string)high.advice["GSBP"]).Replace("5%", ""));
        }
    }
}
