/*
 * Checks LocalVersion in several ways: loading each version from the resources or its texts from a
 * folder, translating labels, and building advice by walking a decision tree of thresholds and
 * steps. It also checks that malformed chart or tree XML throws, and which models each platform
 * offers.
 */
using System;
using System.IO;
using System.Xml;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Entities;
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
        public void GetAdvice_FollowsEveryStepOfTheTree()
        {
            LocalVersion version = LocalVersion.Load("europehigh");
            DecisionTree tree = new DecisionTree();
            // Each threshold names a topic, and each step has a comparison mode, a value, and
            // either text or a nested threshold. A value of %GOAL% is compared with the goal
            // argument.
            tree.Load("<DecisionTree>"
                + "<threshold topic=\"Smoker\"><step value=\"0\" mode=\"equals\"><text>SmokerNo</text></step><step value=\"1\" mode=\"equals\"><text>SmokerYes</text></step></threshold>"
                + "<threshold topic=\"SBP\"><step value=\"5\" mode=\"greaterThanAndEquals\" compareTo=\"Risk\"><text>SBPGuidelinesHighRisk</text></step>"
                + "<step value=\"%GOAL%\" mode=\"greaterThan\"><text>SBPAboveGoal</text></step></threshold>"
                + "<threshold topic=\"Cholesterol\">\n<step value=\"4.5\" mode=\"greaterThan\">\n<threshold topic=\"above\">\n<step value=\"0\" mode=\"greaterThan\">\n<text>CholesterolAboveGoal</text>\n</step>\n</threshold>\n</step>\n"
                + "<step value=\"4.5\" mode=\"lessThanAndEquals\">\n<text>CholesterolGoalReached</text>\n</step>\n</threshold>"
                + "</DecisionTree>");
            version.DecisionTree = tree;

            Assert.Contains("Stopping smoking", version.GetAdvice("Smoker", 1, 0, 10));
            // With 160 against goal 140 and a last argument of 10, both SBP steps match (10 >= 5
            // against Risk, and 160 > 140). The advice contains both texts, so matching does not
            // stop at the first step that fits.
            Assert.Contains("5% or more", version.GetAdvice("SBP", 160, 140, 10));
            Assert.Contains("is above the goal", version.GetAdvice("SBP", 160, 140, 10));
            Assert.Contains("at or below the goal", version.GetAdvice("Cholesterol", 4, 5, 10));
            // Under de-DE the decimal separator is a comma, so this passes only if "4.5" in the
            // tree is read independently of culture. 6 > 4.5 leads into the nested threshold.
            Examination.InCulture("de-DE", () => Assert.Contains("is above the goal", version.GetAdvice("Cholesterol", 6, 5, 10)));
        }

        [Fact]
        public void Load_ReportsAMalformedChartOrTree()
        {
            // A non-numeric average throws FormatException. The unclosed threshold below makes the
            // XML itself invalid, which throws XmlException.
            Assert.Throws<FormatException>(() => new RiskChart().Load("<RiskChart><Averages><item name=\"SBP\" value=\"high\" /></Averages></RiskChart>"));
            Assert.Throws<XmlException>(() => new DecisionTree().Load("<DecisionTree><threshold topic=\"Smoker\"><step value=\"0\" mode=\"equals\"><text>SmokerNo</text></step></DecisionTree>"));
        }

        [Fact]
        public void GetModels_ListsTheVersionsActiveInWindows()
        {
            Models models = Models.getModels("windows");

            Assert.Contains("europehigh", models);
            Assert.Contains("france", models);
            // europelow is left out for windows but listed for web. exists matches "France" to
            // "france" regardless of case.
            Assert.DoesNotContain("europelow", models);
            Assert.True(Models.exists("France", "windows"));
            Assert.Contains("europelow", Models.getModels("web"));
        }

        [Fact]
        public void Load_WithAFolder_ReadsTheTextsFromIt()
        {
            // A fixed temp folder whose files are overwritten on every run.
            string folder = Path.Combine(Path.GetTempPath(), "hs_texts");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Dictionary_en.xml"), "<Dictionary>\n  <word label=\"risk\" value=\"Folder risk\" />\n</Dictionary>");
            File.WriteAllText(Path.Combine(folder, "Recommandations_en.xml"), "<Recommendations><Label name=\"SmokerNo\">Folder no</Label><Label name=\"SmokerYes\">Folder advice</Label></Recommendations>");

            LocalVersion version = LocalVersion.Load("europehigh", folder);

            Assert.Equal("Folder risk", version.Translate("risk"));
            // cholesterolLabel is missing from the folder dictionary and comes back empty rather
            // than from the resource texts. The risk chart below still comes from the resources.
            Assert.Equal("", version.Translate("cholesterolLabel"));
            Assert.Equal("Folder advice", version.GetAdvice("Smoker", 1, 0, 10));
            Assert.Equal("Folder no", version.GetAdvice("Smoker", 0, 0, 10));
            Assert.Equal("EuropeHigh", version.CurrentRiskChart.Name);
        }
    }
}
