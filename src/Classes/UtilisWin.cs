/*
 * Returns the startup folder lower-cased, with "bin\debug" or "bin\release" removed and a trailing
 * separator ensured. For example, "c:\app\bin\debug" becomes "c:\app\".
 */
using System;

namespace Galmedor.HeartScore.Framework.Classes
{
    public class UtilisWin
    {
        public static string AppPath()
        {
            string strPath = System.Windows.Forms.Application.StartupPath;

            // Lower-casing first lets the replacements match any case, and the whole returned path
            // stays lower-case.
            strPath = strPath.ToLower();
            strPath = strPath.Replace("bin\\debug", "");
            strPath = strPath.Replace("bin\\release", "");
            string lastChar = strPath.Substring(strPath.Length - 1, 1);

            if (!lastChar.Equals("\\") && !lastChar.Equals("/"))
            {
                strPath = strPath + "\\";
            }

            return strPath;
        }
    }
}
