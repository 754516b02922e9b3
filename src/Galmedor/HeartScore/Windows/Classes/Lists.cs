/*
 * Turns application settings holding comma-separated text into lists or name/value pairs. A
 * missing setting reads as an empty string through Misc.GetAppSetting.
 */
using System;
using System.Collections.Specialized;
using Galmedor.HeartScore.Framework.Helpers;

namespace Galmedor.HeartScore.Windows.Classes
{
  public class Lists
  {
    /// <summary>
    /// Splits on commas without trimming, so "a, b" gives "a" and " b". A missing or empty setting
    /// gives one empty entry.
    /// </summary>
    public static StringCollection CsvValues(string ListName)
    {
      StringCollection ret = new StringCollection();
      string text = Misc.GetAppSetting(ListName);      

      string[] stringArray = text.Split(new Char[] { ',' });
      for (int i = 0; i <= stringArray.Length - 1; i++)
      {
        ret.Add(stringArray[i]);
      }
      return ret;
    }

    public static NameValueCollection CsvValuePairs(string ListName)
    {
      return CsvValuePairs(ListName, ',');
    }

    /// <summary>
    /// Elements alternate name and value, so "a,1,b,2" gives a=1 and b=2. An odd trailing element
    /// is ignored. A repeated name gets its values merged under that name by
    /// NameValueCollection.Add.
    /// </summary>
    public static NameValueCollection CsvValuePairs(string ListName, char Separator)
    {
      NameValueCollection ret = new NameValueCollection();
      string text = Misc.GetAppSetting(ListName);
      string[] stringArray = text.Split(new Char[] { Separator });
      for (int i = 0; i < stringArray.Length - 1; i+= 2 )
      {
        ret.Add(stringArray[i], stringArray[i + 1]);
      }
      return ret;
    }
  }
}
