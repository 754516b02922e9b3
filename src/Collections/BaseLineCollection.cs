namespace Galmedor.HeartScore.Framework.Collections
{
    using System;
    using System.Xml;
    using System.Collections;

    using Galmedor.HeartScore.Framework.Entities;
    

    /// <summary>Collection of baseline items</summary>
    public class BaseLineItemCollection
    {
        #region Fields

        private Hashtable items;

        #endregion

        public BaseLineItemCollection()
        {
            this.items = new Hashtable();
        }

        /// <summary>
        /// Add a BaseLineItem
        /// </summary>
        /// <param name="bli">The base line item.</param>
        public void Add(BaseLineItem bli)
        {
            // Items are keyed by age, so adding a second item for the same age throws
            // ArgumentException.
            this.items.Add(bli.age, bli);
        }

        /// <summary>Gets the base line for specified age.</summary>
        /// <param name="age">The age.</param>
        public BaseLineItem GetValuesForAge(int age)
        {
            // An age that is not present yields a new item for that age built with zeros, never
            // null.
            if (this.items.ContainsKey(age))
                return (BaseLineItem)this.items[age];
            else
                return new BaseLineItem(age, 0, 0);
        }
    }

    /// <summary>Represent a collection of base line values for each age for both sexes.</summary>
    public class BaseLineCollection : Hashtable
    {
        #region Constructors

        public BaseLineCollection()
        {
        }

        #endregion

        #region Properties

        /// <summary>See Entities.BaseLine</summary>
        public BaseLine this[string baseLineName]
        {
            get { return (BaseLine)base[baseLineName]; }
            // This uses Add, so assigning to a name that already exists throws instead of
            // replacing the entry.
            set { this.Add(baseLineName, value); }
        }

        #endregion

        #region Methods

        /// <summary>Reads a set of base line xml.</summary>
        /// <param name="xr">XmlReader</param>
        public void ReadBaseLines(XmlReader xr)
        {
            while (xr.Read() && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Whitespace))
            {
                switch (xr.LocalName)
                {
                    case "baseline":
                        BaseLine bl = new BaseLine("");
                        bl.ReadFromXml(xr);
                        // Keys are stored lowercased, so GetBaseLine finds a sex only when it is
                        // passed in lowercase. A second baseline for the same sex throws
                        // ArgumentException.
                        this.Add(bl.sex.ToLower(), bl);
                        break;
                }
            }
        }

        /// <summary>Gets the base line.</summary>
        /// <param name="sex">The sex.</param>
        /// <param name="age">The age.</param>
        public BaseLineItem GetBaseLine(string sex, int age)
        {
            if (this.ContainsKey(sex))
            {
                if (this.Count > 0)
                    return (this[sex]).items.GetValuesForAge(age);
            }
            // An unknown sex or age falls back to a zero item for the requested age.
            return new BaseLineItem(age, 0, 0);
        }
        #endregion
    }
}
