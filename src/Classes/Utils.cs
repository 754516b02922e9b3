/*
 * Holds static helpers: HTML-encoding that keeps markup characters, a year-month-day formatter,
 * and an XSLT transform from XML text to a string.
 */
using System;
using System.Text;
using System.Web;
using System.IO;

namespace Galmedor.HeartScore.Framework.Classes
{
    public class Utils
    {
        /// <summary>
        /// Replaces &lt;, &gt;, straight double quotes and &amp; with placeholder tokens, encodes
        /// the rest with HttpUtility.HtmlEncode, then restores the tokens, so those characters pass
        /// through unencoded. Curly double quotes become straight ones first. Input that already
        /// contains a token such as "#q#" comes out with it turned into the character.
        /// </summary>
        public static string HtmlEncode(string s)
        {
            s = s.Replace("<", "#[#");
            s = s.Replace(">", "#]#");
            s = s.Replace("\"", "#q#");
            s = s.Replace("&", "#at#");
            s = s.Replace("“", "\"" );
            s = s.Replace("”", "\"");
            s = HttpUtility.HtmlEncode(s);
            s = s.Replace("#[#", "<");
            s = s.Replace("#]#", ">");
            s = s.Replace("#q#", "\"");
            s = s.Replace("#at#", "&");

            return s;
        }
        /// <summary>
        /// Pads month and day to two digits, so month 3 and day 5 give "-03-05" after the year.
        /// </summary>
        public static string YMD(DateTime Date)
        {
            string Year, Month, Day, res;

            Year = Date.Year.ToString ();
            Month = Date.Month.ToString ();
            Day = Date.Day.ToString ();

            if (Month.Length == 1) //add leading zero
                Month = "0" + Month;

            if (Day.Length == 1) //add leading zero
                Day = "0" + Day;

            res = Year + "-" + Month + "-" + Day;

            return res;
        }
        public static string XmlXslTransform(string XslFile, StringBuilder StringBuilderXml)
        {
            System.Xml.Xsl.XslCompiledTransform xlt = new System.Xml.Xsl.XslCompiledTransform();

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, external resources referenced by the XML are not fetched.
            doc.XmlResolver = null;
            doc.LoadXml(StringBuilderXml.ToString());

            xlt.Load(XslFile);

            System.IO.StringWriter sw = new System.IO.StringWriter();
            // The stylesheet loaded from a file path is applied without arguments, and its output
            // is collected in the StringWriter.
            xlt.Transform(doc.CreateNavigator(), null, sw);

            sw.Close();
            return sw.ToString();
        }
    }
}
