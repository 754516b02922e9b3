/*
 * Builds a ResourceManager for the LocalVersion resource set named by the culture name, taken from
 * this assembly, and keeps it in a private field.
 */
using Galmedor.HeartScore.Framework;
using Galmedor.HeartScore.Framework.Collections;
using Galmedor.HeartScore.Framework.Entities;
using System.Windows.Forms; 
using System.Reflection;
using System.Resources;

using Galmedor.HeartScore.Framework.Resources;

namespace Galmedor.HeartScore.Framework.Helpers
{
    public class Localization
    {
        private System.Resources.ResourceManager resourceManager;

        public Localization(string _cultureName)
        {
            resourceManager = new ResourceManager("Galmedor.HeartScore.Framework.Resources.LocalVersion." + _cultureName, Assembly.GetExecutingAssembly());
        }
    }
}
