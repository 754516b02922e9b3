/*
 * Defines the two sexes both as an enum and as the string constants "Male" and "Female". Each
 * instance builds a HybridDictionary with both names as keys and empty values, and these keys
 * compare case-sensitively.
 */
using System;
using System.Collections.Specialized;
namespace Galmedor.HeartScore.Framework.Entities
{
    public class Sex
    {
        public enum EnumSex
        {
            Male,
            Female
        }

        public const string MALE = "Male";
        public const string FEMALE = "Female";

        HybridDictionary list;

        public HybridDictionary List
        {
            get { return list; }
        }

        public Sex()
        {
            list = new HybridDictionary();
            list.Add(MALE, String.Empty);
            list.Add(FEMALE, String.Empty);
        }
    }

}
