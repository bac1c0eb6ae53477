/*
 * Upgradable purchasable that also carries a single price, an owned amount with a cap (maxAmount
 * defaults to 1) and store identifiers. It can therefore be handled as a simple purchasable while
 * it keeps the per-level data of ItemPurchasableUpgradable.
 */
using UnityEngine;
[System.Serializable]
public class ItemPurchasableSimpleUpgradable : ItemPurchasableUpgradable, IPurchasableSimple
{
		/// <summary>
		/// The parameterless GetPrice returns this field. The base class's per-level prices stay
		/// separate and are read with GetPrice(level).
		/// </summary>
		public Vector3 price;
		public int amount;
		public int maxAmount=1;
		public string[] storeID;
		
		/// <summary>
		/// Same setup as the base factory, but it creates this subtype, and FK becomes the parent's
		/// id.
		/// </summary>
		public static ItemPurchasableSimpleUpgradable _Constructor (IData _parent, int _id)
		{
				ItemPurchasableSimpleUpgradable itemPurchasableSimple = ScriptableObject.CreateInstance<ItemPurchasableSimpleUpgradable> ();
				itemPurchasableSimple.SetID(_id);
				itemPurchasableSimple.SetDataType (_parent.GetDataType ());
				itemPurchasableSimple.SetFK (_parent.GetID ());
				return itemPurchasableSimple;
		}
	
		public Vector3 GetPrice ()
		{
				return price;
		}
		
		public void SetPrice (Vector3 _price)
		{
				price = _price;
		}
		
		public int GetAmount ()
		{
				return amount;
		}

		public void SetMaxAmount (int _maxAmount)
		{
			maxAmount = _maxAmount;
		}

		public void SetAmount (int _valueAmount)
		{
				amount = _valueAmount;
		}
	
		public int GetMaxAmount ()
		{
				return maxAmount;
		}

		 
		public string GetStoreID (int _storeIndex)
		{
				return storeID [_storeIndex];
		}
		
		public string[] GetStoreIDs ()
		{
				return storeID;
		}
		
		/// <summary>
		/// SetStoreID and SetStoreIDs both replace the whole array.
		/// </summary>
		public void SetStoreID (string[] _storeIDs)
		{
				storeID = _storeIDs;
		}
		
		public void SetStoreIDs (string[] _storeIDs)
		{
				storeID = _storeIDs;
		}

}
