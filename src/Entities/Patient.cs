/*
 * Declares an internal Patient class with only an empty constructor.
 */
namespace Galmedor.HeartScore.Framework.Entities
{
    class Patient
    {
        public Patient()
        { }
    }
}
