/*
 * Loads Threshold entries from an XML string into a Hashtable keyed by each threshold's topic.
 * Load must run first because it creates the table; ReadDecisionTree on a default instance would
 * call Add on a null table.
 */
using System;
using System.Text;
using System.Xml;

using Galmedor.HeartScore.Framework;

namespace Galmedor.HeartScore.Framework.Entities
{
    public struct DecisionTree
    {
        private System.Collections.Hashtable thresholds;

        public System.Collections.Hashtable Thresholds
        {
            get { return thresholds; }
        }

        public void ReadDecisionTree(XmlReader xr)
        {
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.LocalName)
                    {
                        case "threshold":
                            Threshold t = new Threshold("");
                            t.ReadFromXml(xr);
                            // Hashtable.Add throws ArgumentException when two thresholds share a
                            // topic.
                            this.thresholds.Add(t.topic, t);
                            break;
                    }
                }
            }
        }

        public void Load(string xml)
        {
            System.IO.MemoryStream stream = null;
            try
            {
                this.thresholds = new System.Collections.Hashtable();
                // The string is encoded as UTF-8 bytes so XmlTextReader can read it from a stream.
                stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
                System.Xml.XmlTextReader reader = new XmlTextReader(stream);
                this.ReadDecisionTree(reader);

            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

        }

    }
}
