/*
 * Bundles an age with two baseline values, one labelled CHD and one non-CHD.
 */
namespace Galmedor.HeartScore.Framework.Entities
{
	public struct BaseLineItem
	{
		public int    age;
		public double ChdValue;
		public double NonChdValue;

		public BaseLineItem(int _age, double _chdValue, double _nonchedValue)
		{
			age			= _age;
			ChdValue	= _chdValue;
			NonChdValue = _nonchedValue;
		}

	}
}
