/*
 * Turns an XML string into a lookup from label names to text. Load wraps the string in a UTF-8
 * memory stream and an XML reader, then ReadRecommendations walks every element and stores each
 * Label's name attribute against its text. The stream is closed even if parsing throws.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;
using System.IO;

namespace Galmedor.HeartScore.Framework.Collections
{
    /// <summary>
    /// Summary description for Recommendations.
    /// </summary>
    public class Recommendations : Hashtable
    {
        /// <summary>
        /// Reads the recommendations.
        /// </summary>
        /// <param name="xr">The xr.</param>
        public void ReadRecommendations(System.Xml.XmlReader xr)
        {
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.LocalName)
                    {
                        case "Label":
                            string Name = xr.GetAttribute("name");
                            string Value = xr.ReadString();
                            // Hashtable.Add throws on a repeated name or a missing name attribute.
                            // The ≥ character becomes its numeric HTML entity, so the stored text
                            // is ready for HTML output.
                            this.Add(Name, Value.Replace("≥", "&#8805;"));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the recommendations.
        /// </summary>
        /// <param name="xml">The xml.</param>
        public void Load(string xml)
        {
            MemoryStream ms = null;

            try
            {
                ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
                XmlTextReader xr = new XmlTextReader(ms);
                // With no resolver, the reader does not fetch external DTDs or entities.
                xr.XmlResolver = null;

                ReadRecommendations(xr);
            }
            finally
            {
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }
    }
}
