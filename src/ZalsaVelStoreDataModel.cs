/*
 * Data holder with one public list per store item kind, purchasable or not, simple or upgradable.
 * It has no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZalsaVelStoreDataModel {

	public List<ItemSimple> itemSimpleList;
	
	public List<ItemUpgradable> itemUpgradableList;
	
	public List<ItemSimpleUpgradable> itemSimpleUpgradableList;

	public List<ItemPurchasableSimple> itemPurchasableSimpleList;
	
	public List<ItemPurchasableUpgradable> itemPurchasableUpgradableList;
	
	public List<ItemPurchasableSimpleUpgradable> itemPurchasableSimpleUpgradableList;
}
