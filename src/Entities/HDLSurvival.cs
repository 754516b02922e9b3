/*
 * Reads one sex's table from XML, made of per-age rows with four numbers taken from the CHDsurv0,
 * NonCHDsurv0, CHDsurv10 and NonCHDsurv10 attributes. ReadFromXml reads the sex attribute of the
 * current element and only then the rows that follow it.
 */
using System;
using System.Xml;

using Galmedor.HeartScore.Framework.Collections;

namespace Galmedor.HeartScore.Framework.Entities
{
    public struct HDLSurvival
    {
        public String sex;
        public HDLSurvivalItemCollection items;

        /// <summary>
        /// Initializes a new instance of the <see cref="HDLSurvival"/> struct.
        /// </summary>
        /// <param name="_sex">The _sex.</param>
        public HDLSurvival(String _sex)
        {
            sex = _sex;
            items = new HDLSurvivalItemCollection();
        }

        /// <summary>
        /// Reads from XML.
        /// </summary>
        /// <param name="xr">The xr.</param>
        public void ReadFromXml(XmlReader xr)
        {
            // Without a sex attribute no rows are read and the reader does not move. Because
            // HDLSurvival is a struct, the assigned sex lives only in the instance this is called
            // on.
            if (xr.MoveToAttribute("sex"))
            {
                sex = xr.Value;
                readItems(xr);
            }
        }

        /// <summary>
        /// Reads the items.
        /// </summary>
        /// <param name="xr">The xr.</param>
        private void readItems(XmlReader xr)
        {
            HDLSurvivalItem item = new HDLSurvivalItem();
            // The four values are parsed with '.' as decimal separator and no grouping, so results
            // do not depend on the current culture. Age uses Int32.Parse, and any malformed number
            // throws FormatException.
            System.Globalization.NumberFormatInfo provider = new System.Globalization.NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            provider.NumberGroupSeparator = "";

            // Reads sibling elements until a node that is neither an element nor whitespace
            // appears, usually the enclosing end tag. Elements not named item are passed over.
            while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                String name = xr.LocalName;
                switch (name)
                {
                    case "item":
                        // A new item per row means absent attributes stay at the item's defaults
                        // and never carry over from the previous row.
                        item = new HDLSurvivalItem();
                        if (xr.MoveToAttribute("age"))
                        {
                            item.age = Int32.Parse(xr.Value);
                        }
                        if (xr.MoveToAttribute("CHDsurv0"))
                        {
                            item.CHDsurv0 = Double.Parse(xr.Value, provider);
                        }
                        if (xr.MoveToAttribute("NonCHDsurv0"))
                        {
                            item.NonCHDsurv0 = Double.Parse(xr.Value, provider);
                        }
                        if (xr.MoveToAttribute("CHDsurv10"))
                        {
                            item.CHDsurv10 = Double.Parse(xr.Value, provider);
                        }
                        if (xr.MoveToAttribute("NonCHDsurv10"))
                        {
                            item.NonCHDsurv10 = Double.Parse(xr.Value, provider);
                        }

                        items.Add(item);
                        break;

                    default:
                        break;
                }

            }
        }
    }
}
