using System;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Web;
using Galmedor.HeartScore.Framework.Helpers;
using Galmedor.HeartScore.Framework.Entities;
using Galmedor.HeartScore.Framework.Properties;
using System.IO;
using Galmedor.HeartScore.Framework.Collections;

namespace Galmedor.HeartScore.Framework.Classes
{
    /**
     * Session is one part of the HeartScore core 
     * It purposes is to store variables needed to compute risk and manage the software. 
     * A new Session instance is created at every new windows session or every new user connexion.
     * 
     * Session is used as reference for getting info about the application type (windows or web) and manipulating the different path available.
     * The path for cached pictures are also defined here.
     * 
     * It first and foremost take care of : 
     * - Getting access to localized messages, 
     * - Select asked language version
     * - setup various properties like goals values, etc..
     * 
     */
    public class Session
    {
        /// <summary>
        /// When true, Translate appends "*" to every label so untranslated or hard-coded text
        /// stands out in the UI.
        /// </summary>
        public bool TestMode = false;
        public string root = "";
        public string applicationListLanguages = "";
        public string appMode = "windows";
        public string source = "";

        private bool _isHDLTabSelected = false;
        public bool IsHDLTabSelected {
            get
            {
                return _isHDLTabSelected;
            }
            set { _isHDLTabSelected = value; }       
        }


        private string filesTempPath = "";


        public LocalVersion currentVersion = new LocalVersion();
        
        public Formula formula = new Formula();
        public Dictionnary advice = new Dictionnary();

        // Stocker la version par default ici, si currentVersion n'est pas charger
        public static LocalVersion defaultVersion = null;

        /**
         * Route pour acceder aux images. 
         * Utiliser pour stocker les graphs générés à la demande
         */
        private string fileNamePieChart = "";
        private string fileNameBarChart = "";

        private bool isPreview = false;

        public bool IsPreview
        {
            get { return isPreview; }
            set { isPreview = value; }
        }

        /// <summary>
        /// Maps a progress chart key to its file name; stored names already carry the ".jpg"
        /// extension.
        /// </summary>
        private Dictionary<string, string> progressChartsFilesName = new Dictionary<string, string>();
       
        /**
         * Constructeur de la session
         * param mode : 'web' ou 'windows' en fonction du mode qui est utilisé
         */
        public Session(string mode)
        {
            // Only the exact value "windows" takes the desktop branch; any other mode is treated
            // as web and needs HttpContext.Current.
            appMode = mode;
            string tmpAppRiskModel = null;
            if (mode.Equals("windows"))
            {
                root = UtilisWin.AppPath();
                this.FilesTempPath = System.IO.Path.GetTempPath();
                tmpAppRiskModel = Properties.Settings.Default.ApplicationRiskModel;
            }
            else
            {
                root = HttpContext.Current.Request.ApplicationPath;
                // Keeps a trailing slash so the temp folder can be appended, e.g. "/app" becomes
                // "/app/" and the temp path "/app/temp/".
                if (!root.EndsWith("/"))
                {
                    root = root + "/";
                }
                this.FilesTempPath = root + "temp/";
                tmpAppRiskModel = Misc.GetAppSetting("ApplicationRiskModel");
            }
            // defaultVersion is static and shared by every session. It is loaded once, by the
            // first session that finds a non-blank risk model setting. If that setting is blank it
            // stays null, and later sessions try again.
            if (defaultVersion == null)
            {
                if (tmpAppRiskModel != null && tmpAppRiskModel.Trim() != String.Empty)
                {
                    defaultVersion = Galmedor.HeartScore.Framework.Helpers.LocalVersion.Load(tmpAppRiskModel);
                }
            }
        }

        /**
         * Chemin qui point sur le dossier de base physique où l'application a été installé
         */
        public string FilesPath
        {
            get
            {
                return root + "files\\" ;
            }
        } 

        /**
         * Chemin qui point sur le dossier de base physique où l'application a été installé
         */
        public string ResourcesPath
        {
            get
            {
                string path;
                // Only the exact value "web" uses the physical application path; every other mode
                // builds on root.
                if (appMode.Equals("web"))
                {
                    path = HttpContext.Current.Request.PhysicalApplicationPath;
                }
                else
                {
                    path = root;
                }
                return path + "files\\";
            }
        }

        public string PreviewXmlFilesPath
        {
            get
            {
                return this.ResourcesPath + "\\XML\\";
            }
        }

        /**
         * Chemin menant vers le dossier du langage demandé
         * utilisé pour stocker les graphs qui sont considérés comme des ressources statiques 
         */
        public string FilesLanguagePath
        {
            get
            {
                // Example: root "C:\App\" with language "en" gives "C:\App\files\en\".
                return FilesPath + currentVersion.Language + "\\";
            }
        } 
       
        /**
         * Chemin menant vers le dossier des images
         * Contient les les images qui sont considérés comme des ressources statiques
         */
        public string FilesImagePath
        {
            get
            {
                return FilesPath + "images\\";
            }
        }
        /// <summary>
        /// Chemin menant vers le dossier temp
        /// Contient les images qui sont généré par le programme
        /// </summary>
        public string FilesTempPath
        {
            get
            {
                return filesTempPath;
            }
            set
            {
                filesTempPath = value;
            }
        } 
        /// <summary>
        /// Chamin qui point sur le dossier anticipant les fichiers utilisateurs sauvegardé (enregistré par l'utilisateur)
        /// </summary>
        public string FilesDataPath
        {
            get
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "HeartScore");
            }
        }

        /**
         * Nom du fichier du graph PolarPie
         * Si aucun nom n'est spécifié, le nom par défaut (environnement) est renvoyé
         */
        public string FileNamePieChart {
            get {                
                // An empty stored name yields the default. Setting an empty string still stores
                // ".jpg", so the default is not returned after any assignment.
                if (this.fileNamePieChart.Length> 0){
                    return this.fileNamePieChart;
                }else{
                    return "hs_Pie.jpg";
                }
            }
            set
            {
                // Pass the name without extension; "report1" is stored as "report1.jpg".
                this.fileNamePieChart = value+".jpg";
            }
        }
        
        /**
         * File link to delete before saving document
         */
        public string FilePieChart
        {
            get{
                // Plain concatenation, so FilesTempPath must end with a separator. GetTempPath and
                // the web "temp/" path both do.
                return FilesTempPath + FileNamePieChart;
            }
        }

        /**
         * Nom du fichier du graph en bar horizontal
         * Si aucun nom n'est spécifié, le nom par défaut (environnement) est renvoyé
         */
        public string FileNameBarChart
        {
            get
            {
                if (this.fileNameBarChart.Length > 0)
                {
                    return this.fileNameBarChart;
                }
                else
                {
                    return "hs_bar.jpg";
                }
            }
            set
            {
                this.fileNameBarChart = value + ".jpg";
            }
        }
        /**
         * File link to delete before saving document
         */
        public string FileBarChart
        {
            get
            {
                return FilesTempPath + FileNameBarChart;
            }
        }


        public void setProgressChartsFilesName
            (String key, String name)
        {
            // Adds or overwrites, so setting the same key twice keeps the last name.
            if (progressChartsFilesName.ContainsKey(key))
            {
                progressChartsFilesName[key] = name+".jpg";
            }
            else
            {
                progressChartsFilesName.Add(key, name + ".jpg");
            }

        }
        public String getProgressChartFileName(String key)
        {
            string fileName;
            // Unknown keys fall back to a default built from the key, e.g. "SBP" gives
            // "hs_SBP.jpg".
            if (this.progressChartsFilesName.TryGetValue(key, out fileName) && fileName != null)
            {
                return fileName;
            }
            return "hs_" + key + ".jpg";
        }

        public String getProgressChartFile(String key)
        {
            return FilesTempPath + getProgressChartFileName(key);
        }
        /**
         * Load the default goals values
         */
        public void loadGoalsValues
            (string sex)
        {
            // initialize les goals  140
            formula.GoalSbp = 140;
            formula.GoalCholesterol = 5;
            // The comparison is case-sensitive, so any value other than exactly "Male" gets the
            // female HDL goal.
            if (sex.Equals("Male"))
            {
                formula.GoalHDL = Limits.GoalHDLMan;
            }
            else
            {
                formula.GoalHDL = Limits.GoalHDLWoman;
            }
            formula.GoalBMI = 22;

            // Reads from app settings in web mode and from Settings.Default otherwise, through
            // GetAppParam.
            formula.GoalUnit = GetAppParam("ApplicationUnitCholesterol"); 
        }

        private string GetAppParam(string param)
        {
            // In web mode a missing key returns null. In desktop mode Settings.Default throws for
            // an unknown setting name.
            if (appMode.ToLower().Equals("web"))
            {
                return System.Configuration.ConfigurationManager.AppSettings[param];
            }
            return Settings.Default[param].ToString();
        }

        /**
         * Get label from dictionnary
         * Add "*" for front-end testing purpose
         */
        public string Translate(string label)
        {
            string returnValue = "";
            string dictionnaryValue = String.Empty;
            // The marker is appended after the text, so in test mode a label with no translation
            // shows as "*" alone.
            if (TestMode)
            {
                returnValue = "*";
            }

            dictionnaryValue = currentVersion.Translate(label);
            // LocalVersion.Translate returns an empty string for unknown labels. Those, and
            // whitespace-only values, fall back to defaultVersion when it was loaded. Otherwise
            // the result is empty.
            if ((dictionnaryValue == null || dictionnaryValue.Trim() == String.Empty) && defaultVersion != null)
            {
                dictionnaryValue = defaultVersion.Translate(label);
            }

            return dictionnaryValue + returnValue;
        }
    }
}
