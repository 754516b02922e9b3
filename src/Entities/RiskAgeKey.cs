/*
 * Groups sex, smoker text and age; without Equals or GetHashCode overrides, two keys compare by
 * reference.
 */
namespace Galmedor.HeartScore.Framework.Entities
{
    public class RiskAgeKey
    {
        public string sex;
        public string smoker;
        public int age;
        public RiskAgeKey(string _sex, string _smoker, int _age)
        {
            sex = _sex;
            smoker = _smoker;
            age = _age;
        }
    }
}
