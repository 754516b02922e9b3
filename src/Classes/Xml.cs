/*
 * Converts the current examination held by a Session to an XML document and reads such a document
 * back into a new Formula. XmlToString and XmlToFile both set up a UTF-8, indented XmlWriter and
 * hand it to ToXml, which writes a HeartScore root with a Version block and an Examination block.
 * ReadXml reads a file node by node and fills a fresh Formula from the elements it recognises. It
 * does not touch the session.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using System.IO;

using Galmedor.HeartScore.Framework.Helpers;

namespace Galmedor.HeartScore.Framework.Classes
{
    /// <summary>
    /// Keeps the Session reference it is given. Values are taken from session.formula and
    /// session.currentVersion each time ToXml runs, so later changes to the session show up in
    /// later output.
    /// </summary>
    public class Xml
    {
        private Session session;

        public Xml(Session Session)
        {
            this.session = Session;
        }

        /// <summary>
        /// Returns the examination as a xml document
        /// <HeartScore>
        /// <Version>
        /// <Version>1.0</Version>
        /// <CreateDate>2010-01-01 12:00:00</CreateDate>
        /// </Version>
        /// <Examination>
        /// <ExamSBP>120</ExamSBP>
        /// <ExamCholesterol>10</ExamCholesterol>
        /// <ExamSmoker>1</ExamSmoker>
        /// </Examination>
        /// </HeartScore>
        /// 
        /// </summary>
        /// <returns></returns>
        public string XmlToString()
        {
            StringBuilder sb = new StringBuilder() ;            
            
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create(sb, settings);    

            // ToXml writes the whole document, from WriteStartDocument to WriteEndDocument. Flush
            // then pushes buffered output into the StringBuilder before it is read.
            ToXml(writer);
            writer.Flush();
            writer.Close();
            return (sb.ToString());
        }

        public void XmlToFile(string xmlFile)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            // Creates or overwrites the file at xmlFile. Close releases the file handle once ToXml
            // has finished.
            XmlWriter writer = XmlWriter.Create(xmlFile, settings);

            ToXml(writer);
            writer.Flush();
            writer.Close();           
        }

        public void ToXml(XmlWriter writer)
        {
            // Element order is the same order ReadXml looks for, but ReadXml matches by name only,
            // so order is not required when reading back.
            writer.WriteStartDocument();
            writer.WriteStartElement("HeartScore");

            // The outer Version element holds an inner Version element, giving nested tags with
            // the same name. ReadXml has no case for Version or CreateDate, so both are skipped on
            // import.
            writer.WriteStartElement("Version");
            writer.WriteElementString("Version", "1.0");
            // CreateDate is the local time when the file is written, not a value taken from the
            // formula.
            writer.WriteElementString("CreateDate", DateFormat(DateTime.Now));
            writer.WriteEndElement(); //end version


            writer.WriteStartElement("Examination");
            writer.WriteElementString("ExaminationDate", DateFormat(session.formula.ExaminationDate));
            writer.WriteElementString("RiskModel", session.formula.RiskModel.ToString());
            writer.WriteElementString("PatientName", session.formula.PatientName.ToString());
            writer.WriteElementString("PatientDOB", DateFormat(session.formula.PatientDOB));
            writer.WriteElementString("PatientSex", session.formula.PatientSex.ToString());
            writer.WriteElementString("ExamSBP", session.formula.ExamSbp.ToString());
            writer.WriteElementString("ExamCholesterol", session.formula.ExamCholesterol.ToString());
            writer.WriteElementString("ExamSmoker", session.formula.ExamSmoker.ToString());
            writer.WriteElementString("GoalSBP", session.formula.GoalSbp.ToString());
            writer.WriteElementString("GoalCholesterol", session.formula.GoalCholesterol.ToString());
            writer.WriteElementString("GoalSmoker", session.formula.GoalSmoker.ToString());
            writer.WriteElementString("CholesterolDisplayUnit", session.formula.CholesterolUnitDisplay.ToString());
            writer.WriteElementString("DoctorsComments", session.formula.DoctorsComments.ToString());
            // Language comes from the session's current LocalVersion rather than the formula.
            // ReadXml has no case for it, so it is not restored on import.
            writer.WriteElementString("Language", session.currentVersion.Language.ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndDocument();
        } 

        public string DateFormat(DateTime d)
        {
            // Produces a 24-hour timestamp, for example 2010-01-01 12:00:00. The same text is
            // later parsed by DateTime.Parse in ReadXml.
            return d.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// Reads the xml file to import. It is able to import the HeartScore Examination data from file located at filePath
        /// Go through each Element defined in the examination and save teh data in a Formula object
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>Return a Formula object populated with the examination data read in the xml file located at filePath</returns>
        public Formula ReadXml(string filePath)
        {
            // Opens the file by path; the finally block closes it.
            XmlTextReader xmlIn = new XmlTextReader(filePath); 
            // Whitespace nodes are dropped, so indented files give the same elements to the loop
            // and ReadString returns only the element text.
            xmlIn.WhitespaceHandling = WhitespaceHandling.None;
            // With no resolver, external DTDs or entities referenced by the file are not fetched.
            xmlIn.XmlResolver = null;
            Formula f = new Formula();
            try
            {
                while (xmlIn.Read())
                {
                    // Elements are matched by name at any depth. If a name appears twice, the
                    // later value overwrites the earlier one.
                    if (xmlIn.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlIn.Name)
                        {
                            case "ExaminationDate":
                                // DateTime.Parse uses the current culture; text that does not
                                // parse throws FormatException, which leaves this method after the
                                // reader is closed.
                                f.ExaminationDate = DateTime.Parse(xmlIn.ReadString());
                                break;
                            case "RiskModel":
                                f.RiskModel = xmlIn.ReadString();
                                break;
                            case "PatientName":
                                f.PatientName = xmlIn.ReadString();
                                break;
                            case "PatientDOB":
                                f.PatientDOB = DateTime.Parse(xmlIn.ReadString());
                                break;
                            case "PatientSex":
                                f.PatientSex = xmlIn.ReadString();
                                break;
                            case "ExamSBP":
                                // Int32.Parse accepts whole numbers only, so 120 works while 120.5
                                // throws FormatException.
                                f.ExamSbp = Int32.Parse(xmlIn.ReadString());
                                break;
                            case "ExamCholesterol":
                                // Commas are turned into points before an invariant-culture parse,
                                // so both 5,2 and 5.2 give 5.2.
                                f.ExamCholesterol = Double.Parse(xmlIn.ReadString().Replace(',', '.'), CultureInfo.InvariantCulture);
                                break;
                            case "ExamSmoker":
                                f.ExamSmoker = Int32.Parse(xmlIn.ReadString());
                                break;
                            case "GoalSBP":
                                f.GoalSbp = Int32.Parse(xmlIn.ReadString());
                                break;
                            case "GoalCholesterol":
                                f.GoalCholesterol = Double.Parse(xmlIn.ReadString().Replace(',', '.'), CultureInfo.InvariantCulture);
                                break;
                            case "GoalSmoker":
                                f.GoalSmoker = Int32.Parse(xmlIn.ReadString());
                                break;
                            case "CholesterolDisplayUnit":
                                f.CholesterolUnitDisplay = xmlIn.ReadString();
                                break;
                            case "DoctorsComments":
                                f.DoctorsComments = xmlIn.ReadString();
                                break;
                        }
                    }
                }            
            }
            finally
            {
                // Runs even when a parse throws, so the file is released before the exception
                // reaches the caller.
                xmlIn.Close();
            }
            return f ;
        }

        
    }
}
