/*
 * Builds the list of zone purchase options, keeping one kind of option per zone depending on
 * whether the zone is unlocked. Before each zone is checked, it is unlocked and saved if the
 * player's multiplier has reached the zone's required value.
 */
using System.Collections.Generic;
using UnityEngine;


public class DataWrapperZones : DataWrapperIPurchasable{
	private const int ZONE_LOCKED = 0;

	public DataWrapperZones(){

	}

	public override List<IPurchasable> GetData(){
		List<IPurchasable> listObject = new List<IPurchasable>();

		List<IData>  itemsList = GlobalItemManager.Instance.GetSavedOrDefaultDataByType (defaultDataTypes[0]);
		foreach (IData data in itemsList) {
			List<IPurchasable> purchasable = GlobalPurchaseManager.Instance.LoadDefaultData(data);

			if(purchasable == null){
				continue;
			}

			foreach(IPurchasable item in purchasable){
				IDataSimple iDSimpleItem = (IDataSimple)data; 

				// This runs before the amount is read. A zone whose required multiplier the player
				// has just reached is therefore filtered as unlocked in this same call.
				CheckMultiplier(iDSimpleItem);

				int itemAmount = iDSimpleItem.GetAmount();
				
				float itemValue = 0;
				
				if(item is IItem){
				    itemValue = ((IItem)item).GetItemValue();
				}
				
				// Unlocked zones keep the options with a nonzero item value. Locked zones keep
				// only the option whose value is 0.
				if(itemAmount > 0){ // Amount is 1
					if(itemValue != 0){ // Is not a basic zone
						listObject.Add(item);
					}
				}else{ // Amount is 0
					if(itemValue == 0){ // It is a basic zone
						listObject.Add(item);
					}
				}

			}
			
		}

		
		return listObject;
	}

	public void CheckMultiplier(IDataSimple dataItem){
	int playerMultiplier = PlayerSaveGame.GetInstance().GetMultiplier();
		if(dataItem is IItem){
			float multiplierRequired = ((IItem)dataItem).GetItemValue();
			if(playerMultiplier >= multiplierRequired){
				dataItem.SetAmount(1);
				PlayerSaveGame.GetInstance().UpdatePurchased(dataItem, false);
			}
		}
	}
	
}
