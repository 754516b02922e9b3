namespace Galmedor.HeartScore.Framework.Classes
{
    using System;

    /// <summary>
    /// Summary description for ListItem.
    /// </summary>
    public class ListItem
    {
        private string value;
        private string display;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Gets or sets the display.
        /// </summary>
        public string Display
        {
            get
            {
                return this.display;
            }

            set
            {
                this.display = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListItem"/> class.
        /// </summary>
        /// <param name="display">The display.</param>
        /// <param name="value">The value.</param>
        public ListItem(string display, string value)
        {
            // Takes display first and value second, the reverse of the property order, so callers
            // pass the shown text before the stored key.
            this.value = value;
            this.display = display;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns the display text, not the value, so list controls that show items through
            // ToString show the label; returns null when no display text was given.
            return this.display;
        }

    }
}
