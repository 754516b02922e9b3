/*
 * Loads risk-age tables from XML into a hashtable keyed by sex, smoker status and age, and looks
 * up the values for one person. ReadRiskAge remembers the last sex and smoker values it read and
 * applies them to each following Age element. GetRiskAge finds the matching key and asks that
 * entry for the values at a given SBP.
 */
using System;
using System.Collections;
using System.Xml;
using System.Linq;

using Galmedor.HeartScore.Framework.Entities;

namespace Galmedor.HeartScore.Framework.Collections
{
    public class RiskAgeCollection : Hashtable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RiskAgeCollection"/>
        /// class.
        /// </summary>
        public RiskAgeCollection() { }

        public RiskAge this[string riskageName]
        {
            get { return (RiskAge)base[riskageName]; }
            // The setter uses Add, so assigning to a name already present throws instead of
            // replacing the entry.
            set { this.Add(riskageName, value); }
        }

        /// <summary>
        /// Keeps reading while nodes are elements or whitespace, or are named Smoker or riskAge,
        /// which lets it pass the end tags of those groups. Any other node stops the loop. A
        /// riskAge or Smoker element must come before the Age elements it applies to.
        /// </summary>
        public void ReadRiskAge(XmlReader xr)
        {
            String sex = "";
            String smoker = "";
            while (xr.Read()
                && (xr.NodeType == XmlNodeType.Element
                || xr.NodeType == XmlNodeType.Whitespace
                || xr.LocalName == "Smoker" || xr.LocalName == "riskAge"))
                switch (xr.LocalName)
                {
                    case "riskAge":
                        RiskAge ra = new RiskAge();
                        sex = ra.ReadSexFromXml(xr);
                        break;
                    case "Smoker":
                        RiskAge rs = new RiskAge();
                        smoker = rs.ReadSmokerFromXml(xr);
                        break;
                    case "Age":
                        RiskAge raItem = new RiskAge("");
                        raItem.ReadAgeFromXml(xr, sex, smoker);
                        RiskAgeKey key = new RiskAgeKey(sex, smoker, Convert.ToInt32(raItem.age));

                        Add(key, raItem);
                        break;
                }
        }

        /// <summary>
        /// SingleOrDefault throws if more than one key matches. When no key matches, the result is
        /// an item holding the requested age with zeros in every other field.
        /// </summary>
        public RiskAgeItem GetRiskAge(String sex, String smoker, int age, int sbp)
        {
            var result
                = Keys.Cast<RiskAgeKey>().SingleOrDefault(r => r.sex == sex
                                                            && r.smoker == smoker
                                                            && r.age == age);
            if (result != null && this.ContainsKey(result))
            {
                return ((RiskAge)base[result]).items.GetValuesForAge(result, sbp);
            }
            return new RiskAgeItem("", "", age, 0, 0, 0, 0, 0, 0);
        }
    }
}
