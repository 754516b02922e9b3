/*
 * Holds label-to-translation pairs parsed from an XML string. Load wraps the text in a UTF-8
 * memory stream and hands a reader to ReadDictionnary, which adds each word element's label and
 * value to the table. Translate then looks up a label.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Galmedor.HeartScore.Framework.Entities
{
    public class Dictionnary : Hashtable
    {
        // n deserialise un Xmlfile pour retrouver les differents mots du dictionnaire
        public void Load(String xml)
        {
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(xml));
                XmlTextReader xr = new XmlTextReader(ms);
                // With no resolver set, the reader does not fetch external entities or DTD
                // references named in the text.
                xr.XmlResolver = null;
                this.ReadDictionnary(xr);
            }
            finally
            {
                if (ms != null)
                    ms.Close();
            }
        }

        // je read le dictionnaire
        public void ReadDictionnary(XmlReader xr)
        {
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    switch (xr.LocalName)
                    {
                        case "word":
                            // Hashtable.Add throws on a repeated label. A word element missing
                            // either attribute fails when ToString is called on the null
                            // GetAttribute result.
                            this.Add(xr.GetAttribute("label").ToString(), xr.GetAttribute("value").ToString());
                            break;
                    }
                }
            }
        }

        // je traduis le label
        public string Translate(string label)
        {
            // An unknown label gives an empty string instead of an exception.
            if (this.ContainsKey(label))
                return this[label].ToString();
            else
                return string.Empty;
            
        }
    }
}
