/*
 * Exercises the static helpers one group at a time. The groups are cholesterol unit conversion and
 * its display strings, the colour and label chosen for a risk, and whole-year age counting. They
 * also cover HTML encoding that keeps markup, date formatting, an XSL transform over an XML
 * string, the mapping of version and model names, and CSV splitting. Each assertion fixes the
 * output for one input.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Entities;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void Converters_ConvertCholesterolBothWays()
        {
            // 5 mmol/L and 185 mg/dl convert into each other exactly, at 37 mg/dl per mmol/L.
            Assert.Equal(185, Converters.ToMGDL(5));
            Assert.Equal(5, Converters.ToMMOL(185));
            Assert.Equal(5.4, Converters.ToMMOL(201), 2);
            Assert.Equal("6.5 mmol/L", Converters.CholesterolValueString(6.5, "mmol/L", false));
            // The unit argument is matched without regard to case, since MG/DL selects mg/dl
            // first; with true, the other unit follows in parentheses after an approximately-equal
            // entity.
            Assert.Equal("245 mg/dl (&asymp;6.5 mmol/L)", Converters.CholesterolValueString(6.5, "MG/DL", true));
            Assert.Equal("6.5 mmol/L (&asymp;245 mg/dl)", Converters.CholesterolValueString(6.5, "mmol/L", true));
        }

        /// <summary>
        /// Each band is checked at its lower edge and just below the next edge: 0.99, then from 1,
        /// 2, 3, 5, 10 and 15 upward, so a risk of 4.99 still takes the colour of 3.
        /// </summary>
        [Theory]
        [InlineData(0.99, 0, 140, 33)]
        [InlineData(1, 132, 189, 0)]
        [InlineData(1.99, 132, 189, 0)]
        [InlineData(2, 247, 247, 0)]
        [InlineData(2.99, 247, 247, 0)]
        [InlineData(3, 239, 181, 0)]
        [InlineData(4.99, 239, 181, 0)]
        [InlineData(5, 214, 41, 25)]
        [InlineData(9.99, 214, 41, 25)]
        [InlineData(10, 189, 33, 25)]
        [InlineData(14.99, 189, 33, 25)]
        [InlineData(15, 156, 26, 17)]
        public void GetColorForRisk_FollowsTheRiskBands(double risk, int r, int g, int b)
        {
            Assert.Equal(Color.FromArgb(r, g, b), Misc.GetColorForRisk(risk));
        }

        [Fact]
        public void Misc_LabelsTheRiskAndCountsWholeYears()
        {
            // 5 is the first risk labelled high.
            Assert.Equal("LowRiskLabel", Misc.GetRiskLabel(4.9));
            Assert.Equal("highRiskLabel", Misc.GetRiskLabel(5));
            // Only completed years count: one day short of the 60th birthday gives 59, and the
            // birthday itself gives 60.
            Assert.Equal(59, Misc.YearsOld(new DateTime(1966, 7, 1), new DateTime(2026, 6, 30)));
            Assert.Equal(59, Misc.YearsOld(new DateTime(1966, 6, 30), new DateTime(2026, 6, 1)));
            Assert.Equal(60, Misc.YearsOld(new DateTime(1966, 6, 1), new DateTime(2026, 6, 1)));
        }

        [Fact]
        public void Utils_EncodeTextButKeepMarkup()
        {
            // Under Mono, System.Web's encoder swaps the configuration system of its AppDomain: encode in a domain of its own.
            AppDomain domain = AppDomain.CreateDomain("HtmlEncode", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The callback runs in the other domain, so its result comes back through that
                // domain's data slot named html.
                domain.DoCallBack(HtmlEncode);
                // Tags, attribute quotes and the lone ampersand are kept as they are, é becomes
                // &#233;, and the curly quotes come back as &quot;.
                Assert.Equal("<p class=\"a\">caf&#233; & &quot;tea&quot;</p>", domain.GetData("html"));
            }
            finally
            {
                // Unloading in finally drops the domain even when the assertion fails.
                AppDomain.Unload(domain);
            }
            Assert.Equal("2026-01-05", Utils.YMD(new DateTime(2026, 1, 5)));

            string xsl = Path.Combine(Path.GetTempPath(), "hs_test.xsl");
            File.WriteAllText(xsl, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>"
                + "<xsl:template match=\"/\">SBP <xsl:value-of select=\"//ExamSBP\"/></xsl:template></xsl:stylesheet>");
            // The stylesheet emits text, so the output is exactly the literal followed by the
            // ExamSBP value.
            Assert.Equal("SBP 160", Utils.XmlXslTransform(xsl, new StringBuilder("<HeartScore><ExamSBP>160</ExamSBP></HeartScore>")));
        }

        private static void HtmlEncode()
        {
            AppDomain.CurrentDomain.SetData("html", Utils.HtmlEncode("<p class=\"a\">café & “tea”</p>"));
        }

        [Fact]
        public void VersionAndModelNames_MapTheOldNames()
        {
            // Old spellings map to current names whatever their case or hyphen, and an unknown
            // version name passes through unchanged, while an unknown model gives an empty string.
            Assert.Equal("europelow", Compatibility.VersionName("Europe-Low"));
            Assert.Equal("europehigh", Compatibility.VersionName("europe-high"));
            Assert.Equal("spain-castillan", Compatibility.VersionName("spain"));
            Assert.Equal("france", Compatibility.VersionName("france"));
            Assert.Equal("CzechRepublic", RiskChart.GetModelNameForWeb("Czech"));
            Assert.Equal("spain-castillan", RiskChart.GetModelNameForWeb("Spain"));
            Assert.Equal("France", RiskChart.GetModelNameForWeb("France"));
            Assert.Equal("", RiskChart.GetModelNameForWeb("Atlantis"));
        }

        [Fact]
        public void ListsHelpers_SplitValuesAndPairs()
        {
            Assert.Equal(new[] { "a", "b", "c" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<string>(ListsHelpers.CsvValues("a,b,c"))));
            // Pairs alternate key and value, separated by commas by default; the second argument
            // sets another separator.
            Assert.Equal("2", ListsHelpers.CsvValuePairs("one,1,two,2")["two"]);
            Assert.Equal("1", ListsHelpers.CsvValuePairs("one;1", ';')["one"]);
        }
    }
}
