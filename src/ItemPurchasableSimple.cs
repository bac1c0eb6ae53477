/*
 * Purchasable form of ItemSimple. It adds a price vector, per-store identifiers and an FK that
 * links it to the data it sells.
 */
using UnityEngine;

[System.Serializable]
public class ItemPurchasableSimple : ItemSimple, IPurchasableSimple
{
		public Vector3 price;
		public string[] storeID;
		public int fk;
		
		/// <summary>
		/// Creates a ScriptableObject instance and sets its id. FK is taken from the parent's id
		/// and the data type is copied from the parent, so the parent must be non-null.
		/// </summary>
		public static ItemPurchasableSimple _Constructor (IData _parent, int _id)
		{
				ItemPurchasableSimple itemPurchasableSimple = ScriptableObject.CreateInstance<ItemPurchasableSimple> ();
			itemPurchasableSimple.SetID(_id);
				itemPurchasableSimple.SetFK (_parent.GetID ());
				itemPurchasableSimple.SetDataType (_parent.GetDataType ());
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

		/// <summary>
		/// Indexes storeID directly, so the index must lie within the array set by SetStoreIDs.
		/// </summary>
		public string GetStoreID (int _storeIndex)
		{
				return storeID [_storeIndex];
		}

		public string[] GetStoreIDs ()
		{
				return storeID;
		}

		public void SetStoreIDs (string[] _storeIDs)
		{
				storeID = _storeIDs;
		}

		public int GetFK ()
		{
				return fk;
		}

		public void SetFK (int _fk)
		{
				fk = _fk;
		}
}
