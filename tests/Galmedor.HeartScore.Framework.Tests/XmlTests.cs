/*
 * Checks that Xml writes a session's examination to a file and reads it back into a Formula with
 * its dates, patient, exam and goal values, unit and comments intact. It also checks that reading
 * works across cultures with different decimal separators, and that a non-numeric value throws
 * FormatException.
 */
using System;
using System.IO;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Helpers;
using Xunit;

namespace Galmedor.HeartScore.Framework.Tests
{
    public class XmlTests
    {
        [Fact]
        public void XmlToFile_ThenReadXml_GivesTheExaminationBack()
        {
            Session session = Examination.Create("france", "Female", 55, 150, 6.5, 1);
            session.formula.DoctorsComments = "Walk daily";
            string file = Path.Combine(Path.GetTempPath(), "hs_test_exam.xml");
            Xml xml = new Xml(session);

            xml.XmlToFile(file);
            // ReadXml builds a new Formula from the file, so every field compared below has passed
            // through the file.
            Formula read = xml.ReadXml(file);

            Assert.Contains("<ExamSBP>150</ExamSBP>", xml.XmlToString());
            Assert.Equal(session.formula.ExaminationDate, read.ExaminationDate);
            Assert.Equal(session.formula.PatientDOB, read.PatientDOB);
            Assert.Equal("france", read.RiskModel);
            Assert.Equal("Jane Doe", read.PatientName);
            Assert.Equal("Female", read.PatientSex);
            Assert.Equal(150, read.ExamSbp);
            Assert.Equal(6.5, read.ExamCholesterol);
            Assert.Equal(1, read.ExamSmoker);
            Assert.Equal(140, read.GoalSbp);
            Assert.Equal(5, read.GoalCholesterol);
            Assert.Equal(0, read.GoalSmoker);
            Assert.Equal("mmol/L", read.CholesterolUnitDisplay);
            Assert.Equal("Walk daily", read.DoctorsComments);
        }

        [Fact]
        public void ReadXml_TakesEitherDecimalSeparator_AndReportsABadValue()
        {
            Session session = Examination.Create("france", "Female", 55, 150, 5.5, 1);
            string file = Path.Combine(Path.GetTempPath(), "hs_test_exam_fr.xml");
            Xml xml = new Xml(session);
            Formula read = null;

            // The file is written under fr-FR and read under en-US, two cultures whose decimal
            // separators differ. Getting 5.5 back shows the reader accepts either separator.
            Examination.InCulture("fr-FR", () => xml.XmlToFile(file));
            Examination.InCulture("en-US", () => read = xml.ReadXml(file));

            Assert.Equal(5.5, read.ExamCholesterol);
            // Overwrites the file with an SBP of "high" so that parsing fails.
            File.WriteAllText(file, "<HeartScore><Examination><ExamSBP>high</ExamSBP></Examination></HeartScore>");
            Assert.Throws<FormatException>(() => xml.ReadXml(file));
        }
    }
}
