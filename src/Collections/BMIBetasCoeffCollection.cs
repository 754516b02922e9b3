using System.Collections;
using System.Xml;
using Galmedor.HeartScore.Framework.Entities;

namespace Galmedor.HeartScore.Framework.Collections
{
    /// <summary>
    /// Entries are keyed by name. ReadBMIBetasCoeff stores its coefficients under the fixed key
    /// "Coeff", and GetBMIBetasCoeff reads them back from that key.
    /// </summary>
    public class BMIBetasCoeffCollection : Hashtable
    {
        #region CONSTRUCTOR
        public BMIBetasCoeffCollection()
        {
        }
        #endregion

        #region CLASS PROPERTIES
        public BMIBetasCoeff this[string BMIBetasCoeffName]
        {
            get { return (BMIBetasCoeff)base[BMIBetasCoeffName]; }
            // Assigning goes through Add, so setting a name that is already present throws instead
            // of replacing the entry.
            set { this.Add(BMIBetasCoeffName, value); }
        }

        #endregion

        #region CLASS METHODS
        /// <summary>
        /// XML reader method is used to read the value of BMI Betas coefficients.
        /// </summary>
        /// <param name="xr">The XmlReader</param>
        public void ReadBMIBetasCoeff(XmlReader xr)
        {
            // Only a "BMIBetasCoeff" element is read. The reader is positioned on any other
            // element name, and that element is ignored.
            switch (xr.LocalName)
            {
                case "BMIBetasCoeff":
                    {
                        BMIBetasCoeff bbc = new BMIBetasCoeff("");
                        bbc.readItems(xr);
                        // The key is always "Coeff". A second "BMIBetasCoeff" element read into
                        // the same collection therefore throws on the duplicate key.
                        this.Add("Coeff", bbc);
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// Used to getting the obesity classification based on BMI experience score.
        /// </summary>
        /// <param name="BMI">Value of BMI experience score</param>
        /// <param name="sex">The given sex</param>
        /// <returns>Obesity class: Underweight, Normalweight, Overweight, Obese1, Obese2 or Obese3, followed by Male or Female</returns>
        public static string GetObesityClass(double BMI, string sex)
        {
            string obesityClass = "";

            // The match is exact and case-sensitive. Any other value, including null or "male",
            // gets the female classes.
            if (sex == "Male")
            {
                // Upper bounds are inclusive: 25.0 is NormalweightMale and 25.01 is
                // OverweightMale. A NaN BMI fails every comparison and leaves the result empty.
                if (BMI <= 18.5)
                    obesityClass = "UnderweightMale";
                else if (BMI <= 25.0)
                    obesityClass = "NormalweightMale";
                else if (BMI <= 30.0)
                    obesityClass = "OverweightMale";
                else if (BMI <= 35.0)
                    obesityClass = "Obese1Male";
                else if (BMI <= 40.0)
                    obesityClass = "Obese2Male";
                else if (BMI > 40.0)
                    obesityClass = "Obese3Male";
            }
            else
            {
                if (BMI <= 18.5)
                    obesityClass = "UnderweightFemale";
                else if (BMI <= 25.0)
                    obesityClass = "NormalweightFemale";
                else if (BMI <= 30.0)
                    obesityClass = "OverweightFemale";
                else if (BMI <= 35.0)
                    obesityClass = "Obese1Female";
                else if (BMI <= 40.0)
                    obesityClass = "Obese2Female";
                else if (BMI > 40.0)
                    obesityClass = "Obese3Female";
            }

            return obesityClass;
        }
        /// <summary>
        /// Used to getting the string values of BMI values: Normalweight , BitOverweight, ConsiderablyOverweight, MarkedlyOverweight
        /// </summary>
        /// <param name="BMI">Value of BMI experience score</param>
        /// <returns> Normalweight,BitOverweight, ConsiderablyOverweight or MarkedlyOverweight </returns>
        public static string GetAdviceObesityClass(double BMI)
        {
            string obesityClass = "";

            // Lower bounds are inclusive and upper bounds exclusive, the reverse of
            // GetObesityClass. So 25.0 gives BitOverweight here but Normalweight there. Below 20
            // the result is an empty string.
            if (BMI >= 20.0 && BMI < 25.0)
            {
                obesityClass = BMIBetasCoeffItemCollection.EnumObesityClass.LabelBMINormalweight.ToString();
            }
            else if (BMI >= 25.0 && BMI < 30.0)
            {
                obesityClass = BMIBetasCoeffItemCollection.EnumObesityClass.LabelBMIBitOverweight.ToString();
            }
            else if (BMI >= 30.0 && BMI < 35.0)
            {
                obesityClass = BMIBetasCoeffItemCollection.EnumObesityClass.LabelBMIConsiderablyOverweight.ToString();
            }
            else if (BMI >= 35)
            {
                obesityClass = BMIBetasCoeffItemCollection.EnumObesityClass.LabelBMIMarkedlyOverweight.ToString();
            }

            return obesityClass;
        }
        /// <summary>
        /// Used to Get the betas coefficient based on BMI experience score
        /// </summary>
        /// <param name="BMI">Value of BMI experience score</param>
        /// <param name="sex">The given sex</param>
        /// <param name="isCHD">CHD is true or not (default is false) </param> 
        /// <param name="isOlder575">age is Older 575 or not (default is false) </param>
        /// <returns>Returns the betas coefficient</returns>
        public double GetBMIBetasCoeff(double BMI, string sex, bool isCHD, bool isOlder575)
        {
            double coeff = 0;
            // The class string is the key passed to GetValuesForObesityClass. Its spelling must
            // match the names used by the item collection.
            string obesityClass = GetObesityClass(BMI, sex);

            // The two flags select one of four columns for the class, for example CHD and not
            // older575 gives under575CHD. If no "Coeff" entry has been read, the typed indexer
            // yields null and dereferencing it throws.
            if (isCHD)
            {
                if (isOlder575)
                    coeff = ((BMIBetasCoeff)(this["Coeff"])).items.GetValuesForObesityClass(obesityClass).older575CHD;
                else
                    coeff = ((BMIBetasCoeff)(this["Coeff"])).items.GetValuesForObesityClass(obesityClass).under575CHD;
            }
            else
            {
                if (isOlder575)
                    coeff = ((BMIBetasCoeff)(this["Coeff"])).items.GetValuesForObesityClass(obesityClass).older575NonCHD;
                else
                    coeff = ((BMIBetasCoeff)(this["Coeff"])).items.GetValuesForObesityClass(obesityClass).under575NonCHD;
            }

            return coeff;
        }
	 #endregion
    }
}
