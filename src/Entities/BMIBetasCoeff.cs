/*
 * Reads BMI beta coefficient rows from XML into a collection, one entry per item element, each
 * with a name and four numeric attributes.
 */
using System;
using System.Xml;

using Galmedor.HeartScore.Framework.Collections;

namespace Galmedor.HeartScore.Framework.Entities
{
    public struct BMIBetasCoeff
    {
        public BMIBetasCoeffItemCollection items;

        /// <summary>
        /// Initializes a new instance of the <see cref="BMIBetasCoeff"/> struct.
        /// </summary>
        /// <param name="_sex">The _sex.</param>
        public BMIBetasCoeff(String _sex)
        {
            items = new BMIBetasCoeffItemCollection();
        }

        /// <summary>
        /// Reads the items.
        /// </summary>
        /// <param name="xr">The xr.</param>
        public void readItems(XmlReader xr)
        {
            BMIBetasCoeffItem item = new BMIBetasCoeffItem();
            // Numbers are parsed with '.' as the decimal separator and no group separator, so they
            // read the same under any current culture. A malformed value throws FormatException.
            System.Globalization.NumberFormatInfo provider = new System.Globalization.NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            provider.NumberGroupSeparator = "";

            // Reads consecutive sibling elements. The first node that is neither an element nor
            // whitespace, usually the parent's end tag, ends the loop. Element names other than
            // item are skipped.
            while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                String name = xr.LocalName;
                switch (name)
                {
                    case "item":
                        // Each row gets a fresh item, so an attribute missing here keeps the
                        // item's default value rather than the previous row's value.
                        item = new BMIBetasCoeffItem();
                        if (xr.MoveToAttribute("name")) item.name = xr.Value;
                        if (xr.MoveToAttribute("under575CHD")) item.under575CHD = Double.Parse(xr.Value, provider);
                        if (xr.MoveToAttribute("older575CHD")) item.older575CHD = Double.Parse(xr.Value, provider);
                        if (xr.MoveToAttribute("under575NonCHD")) item.under575NonCHD = Double.Parse(xr.Value, provider);
                        if (xr.MoveToAttribute("older575NonCHD")) item.older575NonCHD = Double.Parse(xr.Value, provider);

                        items.Add(item);
                        break;

                    default:
                        break;
                }

            }
        }

    }
}
