using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Galmedor.HeartScore.Framework.Classes;
using Galmedor.HeartScore.Framework.Collections;
using Galmedor.HeartScore.Framework.Entities;
using System.Resources;

using System.Reflection;
using Galmedor.HeartScore.Framework.Resources;
using System.IO;

namespace Galmedor.HeartScore.Framework.Helpers
{
    /// <summary>
    /// Objet LocalVersion permettant de recuperer les charactristiques de la version selectionnee (langue, fichier recommandation, fichier dictionnaire, ...)
    /// </summary>
    public class LocalVersion
    {
        private string language = string.Empty;
        private string defaultCholesterolUnit = string.Empty;
        private RiskChart riskChart = new RiskChart();
        private DecisionTree decisionTree = new DecisionTree();
        private Recommendations recommendations = new Recommendations();
        private Dictionnary dictionnary = new Dictionnary();
        private string bMIHDLActive = string.Empty;
        private string webDisclaimerUrl = string.Empty;
        private string dictionaryFileName = string.Empty;
        private string recommendationsFileName = string.Empty;

        /// <summary>
        /// Retourne et assigne le nom du fichier de recommandation
        /// </summary>
        public string RecommendationsFileName
        {
            get
            {
                return this.recommendationsFileName;
        
            }
            set
            {
                this.recommendationsFileName = value;
            }
        }
        /// <summary>
        /// Retourne et assigne le nom du fichier dictionnaire
        /// </summary> 
        public string DictionaryFileName
        {
            get
            {
                return this.dictionaryFileName;
            }
            set
            {
                this.dictionaryFileName = value;
            }
        }
        /// <summary>
        /// Retourne et assigne le code langue de la version
        /// </summary>
        public string Language
        {
            get
            {
                return this.language;
            }
            set
            {
                this.language = value;
            }
        }
        /// <summary>
        /// Retourne et assigne l'objet RiskChart, charge à partir du fichier correspondant à la version choisie/>
        /// </summary>
        public RiskChart CurrentRiskChart
        {
            get
            {
                return this.riskChart;
            }
            set
            {
                this.riskChart = value;
            }
        }

        /// <summary>
        /// Retourne et assigne l'objet DecisionTree, charge à partir du fichier correspondant à la version choisie/>
        /// </summary>
        public DecisionTree DecisionTree
        {
            get
            {
                return this.decisionTree;
            }
            set
            {
                this.decisionTree = value;
            }
        }


        /// <summary>
        /// Retourne et assigne l'objet Recommendations, charge à partir du fichier correspondant à la version choisie/>
        /// </summary>
        public Recommendations RecommendationsAndGuidelines
        {
            get
            {
                return recommendations;
            }
            set { recommendations = value; }
        }

        /// <summary>
        /// Retourne et assigne l'objet Dictionnary, charge à partir du fichier correspondant à la version choisie/>
        /// </summary>
        public Dictionnary Dictionnary
        {
            get
            {
                return dictionnary;
            }
            set { dictionnary = value; }
        }

        /// <summary>
        /// Retourne l'unité par defaut du cholesterol utilisé par la version
        /// </summary>
        public string DefaultCholesterolUnit
        {
            get
            {
                return this.defaultCholesterolUnit;
            }
        }

        /// <summary>
        /// Retourne un format de nombre utilisant le point comme separateur decimal
        /// </summary>
        public NumberFormatInfo CurrentNumberFormat
        {
            get
            {
                // Returns a new instance on each call, so callers may modify it freely.
                System.Globalization.NumberFormatInfo nfi = new
                System.Globalization.NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";
                nfi.NumberGroupSeparator = "";
                return nfi;
            }

        }

        /// <summary>
        /// Retourne et assigne l'url du disclaimer en version web
        /// </summary>
        public string WebDisclaimerUrl
        {
            get
            {
                return webDisclaimerUrl;
            }
            set { webDisclaimerUrl = value; }

        }

        /// <summary>
        /// Retourne et assigne le booleen indiquant si le calcul du BMI est actif dans la version en cours
        /// </summary>
        public string BMIHDLActive
        {
            get
            {
                return bMIHDLActive;
            }
            set
            {
                bMIHDLActive = value;
            }
        }


        /// <summary>
        /// Traduit un label en string dans la langue de la version selectionnée
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public string Translate(string label)
        {
            // Unknown labels return an empty string, which Session.Translate treats as missing and
            // sends to the default version.
            if (this.dictionnary.ContainsKey(label))
                return this.dictionnary[label].ToString();
            else
                return string.Empty;
 
        }
        /// <summary>
        /// Charge un objet LocalVersion à partir du nom de la version passee en paramètre
        /// </summary>
        /// <param name="versionName"></param>
        /// <returns></returns>
        public static LocalVersion Load(string versionName)
        {
            return Load(versionName, null);
        }
      
        /// <summary>
        /// Charge un objet LocalVersion à partir du nom de la version passee en paramètre
        /// </summary>
        /// <param name="versionName"></param>
        /// <param name="xmlFilePath"></param>
        /// <returns></returns>
        public static LocalVersion Load(string versionName, string xmlFilePath)
        {
            // The name is normalised and lowercased before building the resource base name, e.g.
            // "xx" becomes "...LocalVersion.xx". A missing resource set throws
            // MissingManifestResourceException on the first GetString. A missing key returns null.
            versionName = Compatibility.VersionName(versionName).ToLower();
            ResourceManager rm = new ResourceManager("Galmedor.HeartScore.Framework.Resources.LocalVersion." + versionName, Assembly.GetExecutingAssembly());
            LocalVersion lv = new LocalVersion();
            lv.Language = rm.GetString("Language");
            lv.defaultCholesterolUnit = rm.GetString("DefaultCholesterolUnit");
            lv.DictionaryFileName = rm.GetString("DictionaryFileName");
            lv.RecommendationsFileName = rm.GetString("RecommendationsFileName");
            lv.WebDisclaimerUrl = rm.GetString("WebDisclaimerUrl");
            lv.BMIHDLActive = rm.GetString("BMIHDLActive");
            
            RiskChart rc = new RiskChart();
            rc.Load(rm.GetString("RiskChart"));
            lv.CurrentRiskChart = rc;

            DecisionTree dt = new DecisionTree();
            dt.Load(rm.GetString("DecisionTree"));
            lv.DecisionTree = dt;

            string sRecom = string.Empty;
            string sDict = string.Empty;

            // With a folder given, recommendations and the dictionary come from the files named in
            // the resources. The risk chart and decision tree always come from the embedded
            // resources.
            if (xmlFilePath != null)
            {
                StreamReader sr = new
                StreamReader(Path.Combine(xmlFilePath, rm.GetString("RecommendationsFileName")));
                sRecom = sr.ReadToEnd();
                sr.Close();

                sr = new
                StreamReader(Path.Combine(xmlFilePath, rm.GetString("DictionaryFileName")));
                sDict = sr.ReadToEnd();
                sr.Close();

            }
            else
            {
                sRecom = rm.GetString("Recommendations");
                sDict = rm.GetString("Dictionary");
            }
            Recommendations recom = new Recommendations();
            recom.Load(sRecom);
            lv.RecommendationsAndGuidelines = recom;

            Dictionnary dict = new Dictionnary();
            dict.Load(sDict);
            lv.dictionnary = dict;

            rm.ReleaseAllResources();
            return lv;
        }
       /// <summary>
        ///  Retourne un string contenant le ou les conseil(s) à partir de la propriété value et de l'objet Decision Tree
       /// </summary>
       /// <param name="topic"></param>
       /// <param name="value"></param>
       /// <param name="goalValue"></param>
       /// <param name="risk"></param>
       /// <returns></returns>
        public string GetAdvice(string topic, double value, double goalValue, double risk)
        {
            string labelNames = GetLabelName(topic, value, goalValue, risk);
            // Recursion in GetLabelNameFromThreshold leaves empty entries, as in "a;b;;".
            // RemoveEmptyEntries turns that into ["a","b"]. Unknown keys are skipped, and texts
            // are concatenated with no separator.
            string[] keys = labelNames.Split(new char[] { ';' },StringSplitOptions.RemoveEmptyEntries);

            string advice = "";
            foreach (string key in keys)
            {
                if (recommendations.ContainsKey(key))
                {
                    advice += recommendations[key].ToString();

                }
            }  
            return advice;
        }
        /// <summary>
        /// Retourne le conseil du label passé en paramètre
        /// </summary>
        /// <param name="Inlabel"></param>
        /// <returns></returns>
        public string GetLabelString(string Inlabel)
        {
            string[] keys = Inlabel.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            string advice = "";
            foreach (string key in keys)
            {
                if (recommendations.ContainsKey(key))
                {
                    advice += recommendations[key].ToString();

                }
            }
            return advice;
        }

        /// <summary>
        /// Retourne un string contenant le ou les conseil(s) à partir d'une classe obésité
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="BMI"></param>
        /// <returns></returns>
        public string GetAdviceBMI(string topic, double BMI)
        {
            // The lookup always uses the "BMI" threshold.
            string labelNames = GetLabelNameFromRange("BMI", BMI);
            string[] keys = labelNames.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            string advice = "";
            foreach (string key in keys)
            {
                if (recommendations.ContainsKey(key))
                {
                    advice += recommendations[key].ToString();

                }
            }  
            return advice;
        }
        /// <summary>
        /// Retourne les labels correspondant au Threshold du topic
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="value"></param>
        /// <param name="goalValue"></param>
        /// <param name="risk"></param>
        /// <returns></returns>
        protected string GetLabelName(string topic, double value, double goalValue, double risk)
        {
            if (this.decisionTree.Thresholds.Contains(topic))
            {
                Threshold t = (Threshold)this.decisionTree.Thresholds[topic];

                return GetLabelNameFromThreshold(t, value, goalValue, risk);
            }
            else
            {
                return "";
            }
            
        }

        /// <summary>
        /// Retourne le label correspondant à la classe d'obesité (BMI)
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="BMI"></param>
        /// <returns></returns>
        public string GetLabelNameFromRange(string topic, double BMI)
        {
            if (decisionTree.Thresholds.Contains(topic))
            {
                Threshold t = (Threshold)this.decisionTree.Thresholds[topic];
                // Returns the text of the first step whose mode names both a valid obesity class
                // and the class computed for BMI. The result ends with ";" and is empty when
                // nothing matches.
                string enumObesityClass = Collections.BMIBetasCoeffCollection.GetAdviceObesityClass(BMI);

                foreach (Step it in t.steps)
                {
                    foreach (string type in Enum.GetNames(typeof(BMIBetasCoeffItemCollection.EnumObesityClass)))
                    {
                        if (it.mode.Equals(type) && enumObesityClass.Equals(type))
                        {
                            return it.text + ";";
                        }
                    }

                }


            }
            return "";
        }

        /// <summary>
        /// Every step is tested independently, so all matching steps contribute, not just the
        /// first. Example: steps greaterThan 5 "A" and lessThan %GOAL% "B", with value 6 and goal
        /// 7, give "A;B;".
        /// </summary>
        private static string GetLabelNameFromThreshold(Threshold t, double value, double goalValue, double risk)
        {
            string labelNames = "";

            foreach (object itm in t.steps)
            {
                Step s = (Step)itm;

                double compareToValue = 0 ;
                double comparedValue = value;

                // "%GOAL%" stands for goalValue. Any other value must parse with the invariant
                // culture or a FormatException is thrown.
                if (s.value.CompareTo("%GOAL%") == 0)
                {
                    compareToValue = goalValue;

                }
                else
                {
                    compareToValue = Double.Parse(s.value, CultureInfo.InvariantCulture);
                }
                // A case-insensitive compareTo of "Risk" tests the risk argument instead of value;
                // the step threshold is still the goal or the parsed number.
                if((s.compareTo!=null) && (String.Compare(s.compareTo, "Risk", true)==0))
                {
                    // La comparaison se fait dorénavant pas rapport à une valeur de risque
                    comparedValue = risk;
                }

                // Steps with an unrecognised mode are silently skipped.
                switch (s.mode)
                {
                    case "greaterThan":
                        if (comparedValue > compareToValue)
                        {
                            labelNames = labelNames + s.text + ";";
                            // A matched step with a nested threshold appends that threshold's
                            // labels, evaluated with the same inputs, plus an extra ";".
                            if (s.next.topic != null)
                                labelNames = labelNames + GetLabelNameFromThreshold(s.next, value, goalValue, risk) + ";";

                        }
                        break;
                    case "lessThan":
                        if (comparedValue < compareToValue)
                        {
                            labelNames = labelNames + s.text + ";";
                            if (s.next.topic != null)
                                labelNames = labelNames + GetLabelNameFromThreshold(s.next, value, goalValue, risk) + ";";
                        }
                        break;
                    case "greaterThanAndEquals":
                        if (comparedValue >= compareToValue)
                        {
                            labelNames = labelNames + s.text + ";";
                            if (s.next.topic != null)
                                labelNames = labelNames + GetLabelNameFromThreshold(s.next, value, goalValue, risk) + ";";
                        }
                        break;
                    case "lessThanAndEquals":
                        if (comparedValue <= compareToValue)
                        {
                            labelNames = labelNames + s.text + ";";
                            if (s.next.topic != null)
                                labelNames = labelNames + GetLabelNameFromThreshold(s.next, value, goalValue, risk) + ";";
                        }
                        break;
                     case "equals":
                        // Exact double comparison; values such as 5.0000001 and 5 do not match.
                        if (comparedValue == compareToValue)
                        {
                            labelNames = labelNames + s.text + ";";
                            if (s.next.topic != null)
                                labelNames = labelNames + GetLabelNameFromThreshold(s.next, value, goalValue, risk) + ";";
                        }
                        break;
                }

            }

            return labelNames;
        }
    }
}
