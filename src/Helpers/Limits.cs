namespace Galmedor.HeartScore.Framework.Helpers
{
    /// <summary>
    /// Collects all application limits and steps for EXAM, GoalS and others.
    /// </summary>
    public static class Limits
    {
        /// <value>Select Age MAX</value>
        public const int MAXAGE = 65;
        /// <value>Select Age MIN</value>
        public const int MINAGE = 40;
        /// <value>min value for cholesterol</value>
        public const int ExamCholesterolMin = 3;
        /// <value>max value for cholesterol</value>
        public const int ExamCholesterolMax = 8;
        /// <value>min value for HDL cholesterol</value>
        public const double ExamCholesterolHDLMin = 0.7;
        /// <value>max value for HDL cholesterol</value>
        public const int ExamCholesterolHDLMax = 3;
        /// <value>step 0.1 for cholesterol (3 - 8)</value>
        public const double ExamCholesterolStep = 0.1;

        /// <value>min value for goal cholesterol</value>
        public const int GoalCholesterolMin = 3;
        /// <value>max value for goal cholesterol</value>
        public const int GoalCholesterolMax = 5;
        /// <value>step 0.5 for goal cholesterol (3 - 5)</value>
        public const double GoalCholesterolStep = 0.5;
        /// <value>goal value for HDL (man)</value>
        public const double GoalHDLMan = 1;
        /// <value>goal value for HDL (woman)</value>
        public const double GoalHDLWoman = 1.2;
        /// <value>Max value for CholesterolLevel-mdl</value>
        public const int CholesterolMaxMMDL = 305;

        /// <value>min value for SBPEXAM</value>
        public const int SBPExamMin = 100;
        /// <value>max value for SBPEXAM</value>
        public const int SBPExamMax = 180;
        /// <value>step 2 for 40 steps for SBP ((180-100)/2=40)</value>
        public const int SBPExamStep = 2;

        /// <value>min value for SBPGOAL</value>
        public const int SBPGoalMin = 120;
        /// <value>max value for SBPGOAL</value>
        public const int SBPGoalMax = 140;
        /// <value>step 5 for SBP (120, 125, ..., 140)</value>
        public const int SBPGoalStep = 5;

        /// <value>min value for height</value>
        public const int HeightMin = 140;
        /// <value>max value for height</value>
        public const int HeightMax = 190;
        /// <value>step 1 for 51 steps for height (140 - 190)</value>
        public const int HeightStep = 1;

        /// <value>min value for WEIGHT (kg)</value>
        public const int WeightMin = 40;
        /// <value>max value for WEIGHT (kg)</value>
        public const int WeightMax = 200;
        /// <value>step 1 for Weight (40 - 200)</value>
        public const int WeightStep = 1;
    }

}
