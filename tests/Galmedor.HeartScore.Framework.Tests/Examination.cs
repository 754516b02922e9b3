using System;
using System.Globalization;
using System.Threading;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Entities;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

// Session.defaultVersion, the Models list and the configuration are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galmedor.HeartScore.Framework.Tests
{
    /// <summary>A windows session holding one examination, as the HeartScore programs fill it.</summary>
    internal static class Examination
    {
        /// <summary>
        /// ComputeRisks runs last, after every input and goal is set. Fields changed on the
        /// returned formula are not recomputed.
        /// </summary>
        public static Session Create(string version, string sex, int age, int sbp, double cholesterol, int smoker)
        {
            Session session = new Session("windows");
            session.currentVersion = LocalVersion.Load(version);
            Formula formula = session.formula;
            formula.ExaminationDate = new DateTime(2026, 6, 15);
            // Going back age years and one more month makes the patient exactly age whole years
            // old on the exam date, away from a birthday. Age 60 gives 1966-05-15 against
            // 2026-06-15.
            formula.PatientDOB = formula.ExaminationDate.AddYears(-age).AddMonths(-1);
            formula.PatientSex = sex;
            formula.PatientName = "Jane Doe";
            formula.ExamSbp = sbp;
            formula.ExamCholesterol = cholesterol;
            formula.ExamSmoker = smoker;
            formula.RiskModel = version;
            formula.SbpUnitDefault = Parameter.sbpBaseUnit;
            formula.CholesterolUnitDisplay = Parameter.cholesterolBaseUnit;
            // Goals depend on sex (GoalHDL 1.0 or 1.2) and must be loaded before ComputeRisks
            // derives GoalRisk.
            session.loadGoalsValues(sex);
            // The chart file paths are built under this folder.
            session.FilesTempPath = System.IO.Path.GetTempPath();
            formula.ComputeRisks(session.currentVersion.CurrentRiskChart, true, session.currentVersion.CurrentNumberFormat);
            return session;
        }

        /// <summary>Runs the action under the culture named, as a program running on such a machine would.</summary>
        public static void InCulture(string culture, Action action)
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally, so a failing action cannot leave the culture changed for
                // the tests after it.
                Thread.CurrentThread.CurrentCulture = before;
            }
        }
    }
}
