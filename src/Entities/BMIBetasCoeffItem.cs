/*
 * Stores a named set of four coefficients, CHD and non-CHD, each split into the under575 and
 * older575 variants as named; the struct only holds them.
 */
using System;
namespace Galmedor.HeartScore.Framework.Entities
{
	public struct BMIBetasCoeffItem
	{
		public string name;
		public Double under575CHD, older575CHD, under575NonCHD, older575NonCHD;
		public BMIBetasCoeffItem(string _name, Double _under575CHD, Double _older575CHD, Double _under575NonCHD, Double _older575NonCHD)
		{
			name = _name;
			under575CHD = _under575CHD;
			older575CHD = _older575CHD;
			under575NonCHD = _under575NonCHD;
			older575NonCHD = _older575NonCHD;
		}
	}
}
