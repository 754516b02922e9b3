using System.IO;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class VersionTests
    {
        [Theory]
        [InlineData("europehigh", "EuropeHigh")]
        [InlineData("europe-low", "EuropeLow")]
        [InlineData("france", "EuropeLow")]
        public void Load_ReadsEachVersionFromTheResources(string name, string riskChart)
        {
            LocalVersion version = LocalVersion.Load(name);

            Assert.Equal("en", version.Language);
            Assert.Equal("mmol/L", version.DefaultCholesterolUnit);
            Assert.Equal("standard", version.CurrentRiskChart.Formula);
            Assert.Equal(riskChart, version.CurrentRiskChart.Name);
            Assert.Equal("Total cholesterol", version.Translate("cholesterolLabel"));
            Assert.Contains("Stopping smoking", version.GetAdvice("Smoker", 1, 0, 10));
        }

        [Fact]
        public void GetModels_ListsTheVersionsActiveInWindows()
        {
            Models models = Models.getModels("windows");

            Assert.Contains("europehigh", models);
            Assert.Contains("france", models);
            Assert.DoesNotContain("europelow", models);
            Assert.True(Models.exists("France", "windows"));
        }

        [Fact]
        public void Load_WithAFolder_ReadsTheTextsFromIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hs_texts");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Dictionary_en.xml"), "<Dictionary>\n  <word label=\"risk\" value=\"Folder risk\" />\n</Dictionary>");
            File.WriteAllText(Path.Combine(folder, "Recommandations_en.xml"), "<Recommendations>\n  <Label name=\"SmokerYes\">Folder advice</Label>\n</Recommendations>");

            LocalVersion version = LocalVersion.Load("europehigh", folder);

            Assert.Equal("Folder risk", version.Translate("risk"));
            Assert.Equal("", version.Translate("cholesterolLabel"));
            Assert.Equal("Folder advice", version.GetAdvice("Smoker", 1, 0, 10));
            Assert.Equal("EuropeHigh", version.CurrentRiskChart.Name);
        }
    }
}
