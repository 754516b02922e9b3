namespace Galmedor.HeartScore.Framework.Entities
{
    /// <summary>
    /// A value type: assigning or passing it copies all nine fields, so changing a copy leaves the
    /// stored item as it was.
    /// </summary>
    public struct RiskAgeItem
    {
        /// <summary>
        /// The sex
        /// </summary>
        public string sex;
        /// <summary>
        /// The smoker
        /// </summary>
        public string smoker;
        /// <summary>
        /// The SBP
        /// </summary>
        public int sbp;
        /// <summary>
        /// The chol4
        /// </summary>
        public double chol4;
        /// <summary>
        /// The chol5
        /// </summary>
        public double chol5;
        /// <summary>
        /// The chol6
        /// </summary>
        public double chol6;
        /// <summary>
        /// The chol7
        /// </summary>
        public double chol7;
        /// <summary>
        /// The chol8
        /// </summary>
        public double chol8;
        /// <summary>
        /// The age
        /// </summary>
        public int age;

        /// <summary>
        /// Initializes a new instance of the <see cref="RiskAgeItem"/> struct.
        /// </summary>
        public RiskAgeItem(string _sex, string _smoker, int _sbp, double _chol4, double _chol5, double _chol6, double _chol7, double _chol8, int _age)
        {
            // A struct constructor must assign every field, so a new field needs a parameter and
            // an assignment here.
            this.sex = _sex;
            this.smoker = _smoker;
            this.sbp = _sbp;
            this.chol4 = _chol4;
            this.chol5 = _chol5;
            this.chol6 = _chol6;
            this.chol7 = _chol7;
            this.chol8 = _chol8;
            this.age = _age;
        }
    }

}
