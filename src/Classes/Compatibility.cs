/*
 * Returns the name form used elsewhere for a version identifier. Four known values are matched
 * without regard to case and replaced with fixed lower-case names, and any other input comes back
 * unchanged, case included.
 */
using System;

using Galmedor.HeartScore.Framework.Collections;
using Galmedor.HeartScore.Framework.Entities;
using System.Web;
using Galmedor.HeartScore.Framework.Helpers;
using System.Runtime.Remoting.Metadata.W3cXsd2001;

namespace Galmedor.HeartScore.Framework.Classes
{
    public class Compatibility
    {
        public static string VersionName(string version)
        {
            // A null version throws here, because ToLower is called on it. Mixed-case input such
            // as "Europe-Low" also maps to "europelow".
            switch (version.ToLower())
            {
                case "europe-low":
                    version = "europelow";
                    break;

                case "europe-high":
                    version = "europehigh";
                    break;

                case "bosnia":
                    version = "bosnia-bosnian";
                    break;

                case "spain":
                    version = "spain-castillan";
                    break;
            }

            return version;
        }
    }
}
