/*
 * Stores HDL survival tables keyed by lower-cased sex and looks up per-age survival values.
 * ReadHDLSurvival adds one table per hdlSurvival element. GetHDLSurvival finds the table for a sex
 * and asks its item collection for the age, falling back to an all-zero item.
 */
using System;
using System.Xml;
using System.Collections;
using Galmedor.HeartScore.Framework.Entities;

namespace Galmedor.HeartScore.Framework.Collections
{
    public class HDLSurvivalCollection : Hashtable
    {
        public HDLSurvivalCollection()
        {
        }

        public HDLSurvival this[string baseLineName]
        {
            get { return (HDLSurvival)base[baseLineName]; }
            // The setter calls Add, so assigning to an existing key throws instead of replacing
            // the entry.
            set { this.Add(baseLineName, value); }
        }

        public void ReadHDLSurvival(XmlReader xr)
        {
            // Reading stops at the first node that is neither an element nor whitespace, such as
            // the enclosing end tag.
            while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                switch (xr.LocalName)
                {
                    case "hdlSurvival":
                        HDLSurvival bl = new HDLSurvival("");
                        bl.ReadFromXml(xr);
                        // Keys are lower-cased here, but GetHDLSurvival does not lower-case its
                        // argument, so lookups need lower-case sex. A repeated sex throws.
                        Add(bl.sex.ToLower(), bl);
                        break;
                }
            }
        }

        public HDLSurvivalItem GetHDLSurvival(string sex, int age)
        {
            if (ContainsKey(sex))
            {
                HDLSurvival hdlsurvival = (HDLSurvival)base[sex];

                return hdlsurvival.items.GetValuesForAge(age);
            }
            else
                return new HDLSurvivalItem(age, 0, 0, 0, 0);
        }

    }
}
