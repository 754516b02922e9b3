/*
 * Indexes HDL survival items by age. Looking up a missing age returns an item with that age and
 * every survival value zero.
 */
using System.Collections;
using Galmedor.HeartScore.Framework.Entities;

namespace Galmedor.HeartScore.Framework.Collections
{
    public class HDLSurvivalItemCollection
    {
        Hashtable items;
        public HDLSurvivalItemCollection()
        {
            items = new Hashtable();

        }

        public void Add(HDLSurvivalItem bli)
        {
            // A second item for the same age throws, since Hashtable.Add rejects duplicate keys.
            items.Add(bli.age, bli);
        }

        public HDLSurvivalItem GetValuesForAge(int age)
        {
            if (items.ContainsKey(age))
                return (HDLSurvivalItem)items[age];
            else
                return new HDLSurvivalItem(age, 0, 0, 0, 0);
        }
    }
}
