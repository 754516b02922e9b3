/*
 * Lists the culture names of the embedded LocalVersion resource sets that mark a given mode as
 * active, and caches that list. getModels rebuilds the cache whenever it is asked for a different
 * mode than the last one, so alternating between modes reloads every time. exists checks a model
 * ID against the list for a mode.
 */
using System;
using System.Resources;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Galmedor.HeartScore.Framework.Helpers
{
    /// <summary>
    /// Summary description for Models.
    /// </summary>
    public class Models : List<String>
    {
        #region Constantes

        private const String TITLE_KEY = "title";
        private const String ID_KEY = "id";
        private const String TABLE_NAME = "model";
        private const String FILE_NAME = "Models";
        /// <summary>
        /// The capture group takes the segment between "LocalVersion." and ".resources", so a name
        /// ending in LocalVersion.fr.resources gives fr.
        /// </summary>
        private const String RESSOURCE_PATTERN = @"Galmedor.HeartScore.Framework.Resources.LocalVersion.([^\.]+).resources";

        #endregion Constantes

        #region Attributs

        /// <summary>
        /// One cached list shared by all callers, stored with the mode it was built for.
        /// </summary>
        private static Models singleModel;
        private static String singleModelMode;

        #endregion Attributs

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Models"/> class.
        /// </summary>
        private Models() { }

        #endregion Constructor

        #region Methods

        #region Chargement et singleton

        /// <summary>
        /// Gets the models.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public static Models getModels(String mode)
        {
            // The cache is replaced rather than cleared, so a list returned earlier for another
            // mode keeps its contents.
            if (singleModel == null || singleModelMode != mode)
            {
                singleModel = new Models();
                singleModel.Load(mode);
                singleModelMode = mode;
            }
            return singleModel;
        }

        /// <summary>
        /// Adds the model.
        /// </summary>
        /// <param name="key">The key.</param>
        private void AddModel(String key)
        {
            this.Add(key);
        }

        #endregion Chargement et singleton

        #region Methodes

        /// <summary>
        /// Exists the specified model ID.
        /// </summary>
        /// <param name="modelID">The model ID.</param>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public static bool exists(String modelID, String mode)
        {
            // modelID is lowercased before the case-sensitive List lookup, so it matches only
            // names stored in lowercase. A null modelID throws.
            return getModels(mode).Contains(modelID.ToLower());
        }

        #endregion Methodes

        #region Load

        /// <summary>
        /// Loads the specified mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void Load(String mode)
        {
            // Appends to the list without clearing it; getModels calls it once on each new
            // instance.
            var regex = new Regex(RESSOURCE_PATTERN, RegexOptions.IgnoreCase);
            var assembly = Assembly.GetExecutingAssembly();
            foreach (string resName in assembly.GetManifestResourceNames())
            {
                MatchCollection matches = regex.Matches(resName);
                // Requires exactly one match, which carries its single capture group.
                if (matches.Count == 1 && matches[0].Groups.Count == 2)
                {
                    String culture = matches[0].Groups[1].Value;
                    var manager = new ResourceManager("Galmedor.HeartScore.Framework.Resources.LocalVersion." + culture, Assembly.GetExecutingAssembly());
                    // A culture is added when its resource set holds a string named mode plus
                    // "Active" that equals "True" exactly; for mode Web the key is WebActive. A
                    // missing string returns null, so that culture is skipped.
                    if (manager.GetString(mode + "Active") == "True") this.AddModel(culture);
                }
            }
        }

        #endregion Load

        #endregion Methods
    }
}
