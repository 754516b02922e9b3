/*
 * Splits a separated string either into a flat list of strings or into name/value pairs.
 */
using System;
using System.Collections.Specialized;

namespace Galmedor.HeartScore.Framework.Classes
{
	/// <summary>
	/// Summary description for ListsHelpers.
	/// </summary>
	public class ListsHelpers
	{
		/// <summary>
		/// Items are not trimmed and empty items are kept, so "a,,b" gives "a", "" and "b".
		/// </summary>
		public static StringCollection CsvValues(string listValues)
		{
			StringCollection stringsCollection=new StringCollection();
			String[] items=listValues.Split(',');
			
			for (int i=0;i<=items.Length -1;i++)
			{				
				stringsCollection.Add(items[i]);
			}	

			return stringsCollection;
		}

        public static NameValueCollection CsvValuePairs(string listValues)
        {
            return CsvValuePairs(listValues, ',');
        }
		/// <summary>
		/// Items alternate name, value. An odd trailing item is dropped, so "a,1,b" yields only
		/// a=1. A repeated name adds a second value under that name.
		/// </summary>
		public static NameValueCollection CsvValuePairs(string listValues, char Separator)
		{
            NameValueCollection pairValues = new NameValueCollection();
			String[] items=listValues.Split(Separator);
			
			for (int i = 0; i < items.Length - 1; i += 2)
			{
                pairValues.Add(items[i], items[i + 1]);
			}	

			return pairValues;
		}
	}
}
