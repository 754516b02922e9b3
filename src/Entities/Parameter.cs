namespace Galmedor.HeartScore.Framework.Entities
{
	/// <summary>Collects all application parameters like unit, limits, etc.
	/// </summary>
	public static class Parameter
	{
        /// <summary>Select Age range</summary>
        public const int maxAge = 65;
        /// <summary>Select Age range</summary>
        public const int minAge = 40;

        /// <summary>Treated systolic blood pressure</summary>
        public const int minSbp = 100;
        /// <summary>Treated systolic blood pressure</summary>
        public const int maxSbp = 180;

        /// <summary>Select Cholesterol range for mmol/L</summary>
        public const int mmolMinCholesterol = 3;
        /// <summary>Select Cholesterol range for mmol/L</summary>
        public const int mmolMaxCholesterol = 8;

        /// <summary>Select Cholesterol range for mg/dl</summary>
        public const int mmdlMinCholesterol = 105;
        /// <summary>Select Cholesterol range for mg/dl</summary>
        public const int mmdlMaxCholesterol = 305;

        /// <value>Each step is 0.5 mmol/L</value>
        public const double cholesterolStep = 0.5;
        /// <value>Base unit for cholesterol</value>
        public const string cholesterolBaseUnit = "mmol/L";
        /// <value>Base unit for systolic blood pressure</value>
        public const string sbpBaseUnit = "mmHg";
	}
}
