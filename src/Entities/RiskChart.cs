namespace Galmedor.HeartScore.Framework.Entities
{
    using Galmedor.HeartScore.Framework.Collections;
    using System;
    using Galmedor.HeartScore.Framework.Classes;
    using System.IO;

    /// <summary>
    /// A value type whose Load and ReadRiskChart change the instance they are called on; calling
    /// them on a copy, such as one returned by a property or an indexer, leaves the original
    /// untouched.
    /// </summary>
    public struct RiskChart
    {
        /// <summary>
        /// The name
        /// </summary>
        private string name;

        /// <summary>
        /// The average
        /// </summary>
        private Average average;

        /// <summary>
        /// The formula
        /// </summary>
        private string formula;

        /// <summary>
        /// The baselines
        /// </summary>
        private BaseLineCollection baselines;

        /// <summary>
        /// The betas
        /// </summary>
        private BetaCoefficient betas;

        /// <summary>
        /// The BMI betas coeffs
        /// </summary>
        private BMIBetasCoeffCollection bmiBetasCoeffs;

        /// <summary>
        /// The BMI age coeffs
        /// </summary>
        private BMIAgeCoeff bmiAgeCoeffs;

        /// <summary>
        /// The BMI gender spec smoking coeff
        /// </summary>
        private BMIGenderSpecSmokingCoeff bMIGenderSpecSmokingCoeff;

        /// <summary>
        /// The BMI gender spec older age group coeff
        /// </summary>
        private BMIGenderSpecOlderAgeGroupCoeff bMIGenderSpecOlderAgeGroupCoeff;

        /// <summary>
        /// The BMI base line survival
        /// </summary>
        private BMIBaseLineSurvival bMIBaseLineSurvival;


        /// <summary>
        /// The HDL survival collection
        /// </summary>
        private HDLSurvivalCollection hDLSurvivalCollection;

        /// <summary>
        /// The HDL betas coeff
        /// </summary>
        private HDLBetasCoeff hDLBetasCoeff;

        /// <summary>
        /// The risk age collection
        /// </summary>
        private RiskAgeCollection riskAgeCollection;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the average.
        /// </summary>
        /// <value>The average.</value>
        public Average Average
        {
            get
            {
                return this.average;
            }
        }

        /// <summary>
        /// Gets the formula.
        /// </summary>
        /// <value>The formula.</value>
        public string Formula
        {
            get
            {
                return this.formula;
            }
        }

        /// <summary>
        /// Gets the baselines.
        /// </summary>
        /// <value>The baselines.</value>
        public BaseLineCollection Baselines
        {
            get
            {
                return this.baselines;
            }
        }

        /// <summary>
        /// Gets the betas.
        /// </summary>
        /// <value>The betas.</value>
        public BetaCoefficient Betas
        {
            get
            {
                return this.betas;
            }
        }

        /// <summary>
        /// Gets the BMI betas.
        /// </summary>
        /// <value>The BMI betas.</value>
        public BMIBetasCoeffCollection BMIBetas
        {
            get
            {
                return this.bmiBetasCoeffs;
            }
        }

        /// <summary>
        /// Gets the BMI age coeff.
        /// </summary>
        /// <value>The BMI age coeff.</value>
        public BMIAgeCoeff BMIAgeCoeff
        {
            get
            {
                return this.bmiAgeCoeffs;
            }
        }


        /// <summary>
        /// Gets the BMI gender spec smoking coeff.
        /// </summary>
        /// <value>The BMI gender spec smoking coeff.</value>
        public BMIGenderSpecSmokingCoeff BMIGenderSpecSmokingCoeff
        {
            get
            {
                return this.bMIGenderSpecSmokingCoeff;
            }
        }

        /// <summary>
        /// Gets the BMI gender spec older age group coeff.
        /// </summary>
        /// <value>The BMI gender spec older age group coeff.</value>
        public BMIGenderSpecOlderAgeGroupCoeff BMIGenderSpecOlderAgeGroupCoeff
        {
            get
            {
                return this.bMIGenderSpecOlderAgeGroupCoeff;
            }
        }

        /// <summary>
        /// Gets the BMI base line survival.
        /// </summary>
        /// <value>The BMI base line survival.</value>
        public BMIBaseLineSurvival BMIBaseLineSurvival
        {
            get
            {
                return this.bMIBaseLineSurvival;
            }
        }
        /// <summary>
        /// Gets the HDL survival collection.
        /// </summary>
        /// <value>The HDL survival collection.</value>
        public HDLSurvivalCollection HDLSurvivalCollection
        {
            get
            {
                return this.hDLSurvivalCollection;
            }
        }

        /// <summary>
        /// Gets the risk age collection.
        /// </summary>
        /// <value>The risk age collection.</value>
        public RiskAgeCollection RiskAgeCollection
        {
            get
            {
                return this.riskAgeCollection;
            }
        }

        /// <summary>
        /// Gets the HDL betas coeff.
        /// </summary>
        /// <value>The HDL betas coeff.</value>
        public HDLBetasCoeff HDLBetasCoeff
        {
            get
            {
                return this.hDLBetasCoeff;
            }
        }

        /// <summary>
        /// Gets the name of the model for web.
        /// </summary>
        /// <param name="rC">The r C.</param>
        /// <returns>the result</returns>
        public static string GetModelNameForWeb(string rC)
        {
            // Spain and Bosnia are answered here with lower-case, hyphenated names before the
            // switch, so the switch decides only the other charts. Matching is ordinal and
            // case-sensitive, and a null rC throws NullReferenceException.
            if (rC.Equals("Spain"))
            {
                return "spain-castillan";
            }
            if (rC.Equals("Bosnia"))
            {
                return "bosnia-bosnian";
            }
            // Most names pass through unchanged; Czech gives CzechRepublic, German gives Germany
            // and Swedish gives Sweden. Any other input, including a case variant, gives an empty
            // string.
            switch (rC)
            {
                case "Bosnia":return "Bosnia";
                case "Croatia":return "Croatia";
                case "Cyprus":return "Cyprus";
                case "Czech":return "CzechRepublic";
                case "Estonia":return "Estonia";
                case "EuropeHigh":return "EuropeHigh";
                case "EuropeLow":return "EuropeLow";
                case "German":return "Germany";
                case "Greece":return "Greece";
                case "Poland":return "Poland";
                case "Romania": return "Romania";
                case "Russia": return "Russia";
                case "Slovakia":return "Slovakia";
                case "Slovenia":return "Slovenia";
                case "Swedish":return "Sweden";
                case "Turkey":return "Turkey";
                case "France":
                    return "France";
                default:return "";
            }
        }

        /// <summary>
        /// Gets the name of the risk chart name for web.
        /// </summary>
        /// <param name="rC">The r C.</param>
        /// <returns>the result</returns>
        public static string GetRiskChartNameForWeb(string rC)
        {
            // Same mapping as GetModelNameForWeb; a change to one needs the same change to the
            // other.
            if (rC.Equals("Spain"))
            {
                return "spain-castillan";
            }
            if (rC.Equals("Bosnia"))
            {
                return "bosnia-bosnian";
            }
            switch (rC)
            {
                case "Bosnia": return "Bosnia";
                case "Croatia": return "Croatia";
                case "Cyprus": return "Cyprus";
                case "Czech": return "CzechRepublic";
                case "Estonia": return "Estonia";
                case "EuropeHigh": return "EuropeHigh";
                case "EuropeLow": return "EuropeLow";
                case "German": return "Germany";
                case "Greece": return "Greece";
                case "Poland": return "Poland";
                case "Romania": return "Romania";
                case "Russia": return "Russia";
                case "Slovakia": return "Slovakia";
                case "Slovenia": return "Slovenia";
                case "Swedish": return "Sweden";
                case "Turkey": return "Turkey";
                case "France": 
                    return "France";
                default: return "";
            }
        }
        /// <summary>
        /// The keys the two mapping methods accept; a chart added here maps to an empty string
        /// until both methods get a case for it.
        /// </summary>
        public class RiskChartNamesList
        {
            public const string Czech = "Czech";
            public const string EuropeHigh = "EuropeHigh";
            public const string EuropeLow = "EuropeLow";
            public const string German = "German";
            public const string Greece = "Greece";
            public const string Poland = "Poland";
            public const string Slovakia = "Slovakia";
            public const string Spain = "Spain";            
            public const string Swedish = "Swedish";
            public const string Croatia = "Croatia";
            public const string Cyprus = "Cyprus";
            public const string Estonia = "Estonia";
            public const string Romania = "Romania";
            public const string Russia = "Russia";
            public const string Slovenia = "Slovenia";
            public const string Turkey = "Turkey";
            public const string Bosnia = "Bosnia";
            public const string France = "France";
        }
        /// <summary>
        /// The mapped forms, such as CzechRepublic, Germany and Sweden. For Spain and Bosnia these
        /// hold the short names, not the hyphenated forms the mapping methods return.
        /// </summary>
        public class RiskChartNames
        {
            public const string Czech = "CzechRepublic";
            public const string EuropeHigh = "EuropeHigh";
            public const string EuropeLow = "EuropeLow";
            public const string Germany = "Germany";
            public const string Greece = "Greece";
            public const string Poland = "Poland";
            public const string Slovakia = "Slovakia";
            public const string Spain = "Spain";
            public const string Sweden = "Sweden";
            public const string Croatia = "Croatia";
            public const string Cyprus = "Cyprus";
            public const string Estonia = "Estonia";
            public const string Romania = "Romania";
            public const string Russia = "Russia";
            public const string Slovenia = "Slovenia";
            public const string Turkey = "Turkey";
            public const string Bosnia = "Bosnia";
            public const string France = "France";
        }
        /// <summary>
        /// Loads the specified XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void Load(string xml)
        {
            // Load recreates these six members so a reload starts from empty tables; name and the
            // BMI and HDL coefficient members are not reset here and keep what they held.
            this.average = new Average();
            this.baselines = new BaseLineCollection();
            this.betas = new BetaCoefficient();
            this.bmiBetasCoeffs = new BMIBetasCoeffCollection();
            this.hDLSurvivalCollection = new HDLSurvivalCollection();
            this.riskAgeCollection = new RiskAgeCollection();

            // Cleared so a document without a named formula element leaves it empty rather than
            // keeping the previous value.
            this.formula = "";

            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
                System.Xml.XmlTextReader xr = new System.Xml.XmlTextReader(ms);
                // With no resolver, external DTDs and entities in the chart XML are not fetched.
                xr.XmlResolver = null;

                ReadRiskChart(xr);                
            }
            finally
            {
                // Closing in finally releases the stream even when parsing throws; ms is still
                // null if GetBytes throws, for example on a null xml.
                if (ms != null)
                {
                    ms.Close();
                }
            }
        }

        /// <summary>
        /// Reads the risk chart.
        /// </summary>
        /// <param name="xr">The xr.</param>
        public void ReadRiskChart(System.Xml.XmlReader xr)
        {
            while (xr.Read())
            {
                // Whitespace nodes pass this test but have no local name matching any case, so
                // they fall to default.
                if (xr.NodeType == System.Xml.XmlNodeType.Element
                    || xr.NodeType == System.Xml.XmlNodeType.Whitespace)
                {
                    // Matching uses the local name only, so a namespace prefix is ignored; the
                    // match is case-sensitive.
                    switch (xr.LocalName)
                    {
                        case "RiskChart":
                            string rC = xr.GetAttribute("name");
                            // A RiskChart element without a name keeps the name already held,
                            // since Load does not reset it.
                            if (rC != null)
                            {
                                this.name = rC;
                            }
                            break;
                        case "formula":
                            string f = xr.GetAttribute("name");
                            // When several formula elements carry a name, the last one read wins.
                            if (f != null)
                            {
                                this.formula = f;
                            }
                            break;
                        case "Averages":
                            // Each section reader gets the shared XmlReader and advances it; the
                            // outer loop resumes from wherever that reader stops.
                            this.average.ReadAverage(xr);
                            break;
                        case "Baselines":

                            this.baselines.ReadBaseLines(xr);
                            break;
                        case "BetasCoefficients":
                            this.betas.ReadBetas(xr);
                            break;
                        case "BMIBetasCoeff":
                            this.bmiBetasCoeffs.ReadBMIBetasCoeff(xr);
                            break;
                        case "BMIAgeCoeff":
                            this.bmiAgeCoeffs.ReadBMIAgeCoeff(xr);
                            break;
                        case "BMIGenderSpecSmokingCoeff":
                            this.bMIGenderSpecSmokingCoeff.ReadBMIGenderSpecSmokingCoeff(xr);
                            break;
                        case "BMIGenderSpecOlderAgeGroupCoeff":
                            this.bMIGenderSpecOlderAgeGroupCoeff.ReadBMIGenderSpecOlderAgeGroupCoeff(xr);
                            break;
                        case "BMIBaseLineSurvival":
                            this.bMIBaseLineSurvival.ReadBMIBaseLineSurvival(xr);
                            break;
                        case "HDLSurvival":
                            this.hDLSurvivalCollection.ReadHDLSurvival(xr);
                            break;
                        case "HDLBetaCoeff":
                            this.hDLBetasCoeff.ReadHDLBetasCoeff(xr);
                            break;
                        case "RiskAge":
                            this.riskAgeCollection.ReadRiskAge(xr);
                            break;                            
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Returns null if no named RiskChart element has been read into this instance.
            return this.name;
        }
    }
}
