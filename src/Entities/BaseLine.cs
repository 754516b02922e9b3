/*
 * Reads one sex's baseline table from XML. ReadFromXml takes the sex attribute from the current
 * element and then reads the item rows after it, each holding an age and the chdValue and
 * nonChdValue numbers.
 */
using System;
using System.Xml;

using Galmedor.HeartScore.Framework.Collections;

namespace Galmedor.HeartScore.Framework.Entities
{
    public struct BaseLine
    {
        public String sex;

        public BaseLineItemCollection items;


        /// <summary>
        /// Initializes a new instance of the <see cref="BaseLine"/> struct.
        /// </summary>
        /// <param name="_sex">The _sex.</param>
        public BaseLine(String _sex)
        {
            sex = _sex;
            items = new BaseLineItemCollection();
        }

        /// <summary>
        /// Reads from XML.
        /// </summary>
        /// <param name="xr">The xr.</param>
        public void ReadFromXml(XmlReader xr)
        {
            // Without a sex attribute nothing is read and the reader does not move. Because
            // BaseLine is a struct, the new sex is stored only in the instance this method is
            // called on.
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
            BaseLineItem item = new BaseLineItem();
            // Decimals use '.' with no grouping, independent of culture, while age is parsed with
            // Int32.Parse under the current culture. A malformed value throws FormatException.
            System.Globalization.NumberFormatInfo provider = new System.Globalization.NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            provider.NumberGroupSeparator = "";
             
            // Stops at the first node that is neither an element nor whitespace, normally the
            // parent's end tag. Elements other than item are ignored.
            while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                String name = xr.LocalName;
                switch (name)
                {
                    case "item":
                        // Each row gets a fresh item, so a missing attribute keeps its default
                        // instead of the prior row's value.
                        item = new BaseLineItem();
                        if (xr.MoveToAttribute("age"))
                        {
                            item.age = Int32.Parse(xr.Value);
                        }
                        if (xr.MoveToAttribute("chdValue"))
                        {
                            item.ChdValue = Double.Parse(xr.Value, provider);
                        }
                        if (xr.MoveToAttribute("nonChdValue"))
                        {
                            item.NonChdValue = Double.Parse(xr.Value, provider);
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
