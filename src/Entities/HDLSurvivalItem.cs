/*
 * Holds survival values for one age, CHD and non-CHD at 0 and 10 as named. The collections create
 * all-zero instances when an age or sex is missing.
 */
namespace Galmedor.HeartScore.Framework.Entities
{
	public struct HDLSurvivalItem
	{
		public int age;
		public double CHDsurv0;
		public double NonCHDsurv0;
		public double CHDsurv10;
		public double NonCHDsurv10;

        public HDLSurvivalItem(int _age, double _CHDsurv0, double _NonCHDsurv0, double _CHDsurv10, double _NonCHDsurv10)
		{
			age = _age;
			CHDsurv0 = _CHDsurv0;
			NonCHDsurv0 = _NonCHDsurv0;
			CHDsurv10 = _CHDsurv10;
			NonCHDsurv10 = _NonCHDsurv10;
		}
	}
}
