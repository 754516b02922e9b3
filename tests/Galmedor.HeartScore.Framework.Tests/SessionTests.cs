/*
 * Checks that a windows Session takes its risk chart and its sex-dependent goals from its
 * settings. It also checks that Translate falls back to the shared default version and adds "*" in
 * test mode.
 */
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class SessionTests
    {
        [Fact]
        public void WindowsSession_TakesItsDefaultsFromTheSettings()
        {
            Session session = new Session("windows");
            session.loadGoalsValues("Male");

            Assert.Equal("EuropeHigh", Session.defaultVersion.CurrentRiskChart.Name);
            Assert.Equal("mmol/L", session.formula.GoalUnit);
            Assert.Equal(1.0, session.formula.GoalHDL);
            Assert.Equal(140, session.formula.GoalSbp);
            Assert.Equal(5, session.formula.GoalCholesterol);
            Assert.Equal(22, session.formula.GoalBMI);

            // Reloading for another sex replaces the goals; the HDL goal changes from 1.0 to 1.2.
            session.loadGoalsValues("Female");
            Assert.Equal(1.2, session.formula.GoalHDL);
        }

        [Fact]
        public void Translate_FallsBackToTheDefaultVersion_AndMarksTestMode()
        {
            Session session = new Session("windows");
            // An empty version has no labels, so the text below has to come from defaultVersion.
            session.currentVersion = new LocalVersion();

            Assert.Equal("Total cholesterol", session.Translate("cholesterolLabel"));

            session.TestMode = true;
            Assert.Equal("Total cholesterol*", session.Translate("cholesterolLabel"));
            Assert.Equal("*", session.Translate("noSuchLabel"));

            // defaultVersion is static and shared by every Session, so it is restored in finally
            // even when the assertion fails.
            LocalVersion loaded = Session.defaultVersion;
            Session.defaultVersion = null;
            try
            {
                Assert.Equal("*", session.Translate("noSuchLabel"));
            }
            finally
            {
                Session.defaultVersion = loaded;
            }
        }
    }
}
