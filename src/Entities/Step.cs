/*
 * Holds one step's value, mode, text and compared value, plus the next Threshold. ToString lists
 * them for display.
 */
using System;
using static Galmedor.HeartScore.Framework.Helpers.Formula;

namespace Galmedor.HeartScore.Framework.Entities {
	public struct Step {
		public string value;
		public string mode;
		public string text;
		public string compareTo;

		public Threshold next;

		public override string ToString() {
			return String.Format( "value: {0}, mode: {1}, compareTo: {2}, text = {3}", value, mode, compareTo, text );
		}
	}
}
