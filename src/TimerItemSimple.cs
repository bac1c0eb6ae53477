/*
 * Uses a saved ItemSimple as a repeat timer. Its max amount holds an interval in seconds and its
 * amount holds the UTC second of the last showing.
 */
using UnityEngine;

public class TimerItemSimple {

	private ItemSimple simple;

	public TimerItemSimple(int id,int difference) {
		IData itemSimple = GlobalItemManager.Instance.GetSavedOrDefaultData(id);
		// Any other data type leaves simple null, so mustShow stays false and Showed does nothing.
		if(itemSimple is ItemSimple){
			this.simple = (ItemSimple)itemSimple;
			this.simple.SetMaxAmount(difference);
			PlayerSaveGame.GetInstance().UpdatePurchased(this.simple,false);
		}
	}

	public bool mustShowOneTime() {
		bool showed = this.mustShow();
		if(showed){
			this.Showed();
		}
		return showed;
	}

	public void Showed() {
		if(simple != null){
			simple.SetAmount((int)DateUtils.GetUtcNowInSeconds());
			PlayerSaveGame.GetInstance().UpdatePurchased(simple,false);
		}
	}

	public bool mustShow() {
		bool showed = false;
		if(simple != null){
			int amount = simple.GetAmount();
			int maxAmount = simple.GetMaxAmount();
			int actual = (int)DateUtils.GetUtcNowInSeconds();
			// Example: last shown at 1000 with an interval of 3600 gives true from second 4600 on.
			if(amount + maxAmount <= actual){
				showed = true;
			}
		}
		return showed;
	}
}
