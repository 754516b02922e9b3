/*
 * Stores risk-age rows in a Hashtable keyed by RiskAgeKey and looks a row up by scanning every
 * stored value.
 */
using System.Collections;
using Galmedor.HeartScore.Framework.Entities;

namespace Galmedor.HeartScore.Framework.Collections {
	public class RiskAgeItemCollection {
		private Hashtable items;

		public RiskAgeItemCollection() {
			items = new Hashtable();
		}

		public void Add( RiskAgeItem itm, RiskAgeKey key ) {
			items.Add( key, itm );
		}

		/// <summary>
		/// Returns the last stored row matching sbp, age, sex and smoker. With no match it returns
		/// a new default RiskAgeItem.
		/// </summary>
		public RiskAgeItem GetValuesForAge( RiskAgeKey rKey, int sbp ) {
			RiskAgeItem itm = new RiskAgeItem();
			foreach(RiskAgeItem rai in this.items.Values) {
				if(rai.sbp == sbp && rai.age == rKey.age && rai.sex == rKey.sex && rai.smoker == rKey.smoker) {
					itm = rai;
				}
			}
			return itm;
		}
	}
}
