/*
 * Countable item with a flat value, an amount capped by maxAmount (1 by default) and a table of
 * external store prices keyed by purchasable id. InitPurchasablesExternalStorePrices must fill
 * that table before GetPurchasablesExteralStorePrices can return anything other than an empty
 * string.
 */
using UnityEngine;

[System.Serializable]
public class ItemSimple : Item, IDataSimple
{
		public int amount;
		public float itemValue;
		public float[] purchasablesStorePrices;
		public int maxAmount = 1;
		
		/// <summary>
		/// Creates a ScriptableObject instance and sets only its id.
		/// </summary>
		public static ItemSimple _Constructor (int _id, bool isScriptableObject)
		{
				ItemSimple itemSimple = null;
				itemSimple = ScriptableObject.CreateInstance<ItemSimple> ();
				itemSimple.SetID(_id);
				return itemSimple;
		}
		
		public int GetAmount ()
		{
				return amount;
		}
		
		public void SetAmount (int _valueAmount)
		{
				this.amount = _valueAmount;
		}
		
		public int GetMaxAmount ()
		{
				return maxAmount;
		}
		
		public void SetMaxAmount (int _maxAmount)
		{
			maxAmount = _maxAmount;
		}

		public override float GetItemValue ()
		{
				return itemValue;
		}
		
		public override void SetItemValue (float _value)
		{
				itemValue = _value;
		}
		
		/// <summary>
		/// Sizes the table to the largest id plus one, then stores the third component of each
		/// price at that purchasable's id. Example: ids 0, 2 and 5 give a six-entry table, and
		/// entries 1, 3 and 4 stay 0. A negative id throws.
		/// </summary>
		public void InitPurchasablesExternalStorePrices (IPurchasableSimple[] purchasables)
		{		   	 
			  
				int maxID = 0;
				foreach (IPurchasableSimple purchasable in purchasables) {
						int idPurchasable = purchasable.GetID ();
						if (maxID < idPurchasable) {
								maxID = idPurchasable;
						}
				}
				purchasablesStorePrices = new float[maxID + 1];
				foreach (IPurchasableSimple purchasable in purchasables) {
						Vector3 price=purchasable.GetPrice();
						purchasablesStorePrices [purchasable.GetID ()] = price[2];
				}
				 
		}
	
		/// <summary>
		/// Returns an empty string when the table or the purchasable is null, when the id is past
		/// the table's end, or when the stored price is 0. An unset slot therefore looks the same
		/// as a price of 0.
		/// </summary>
		public string GetPurchasablesExteralStorePrices (IPurchasableSimple purchasable)
		{
				string currentExternalPrice = string.Empty;
				if (purchasablesStorePrices != null && purchasable != null) {
						int id = purchasable.GetID ();
						if (id < purchasablesStorePrices.Length) {
								float price = purchasablesStorePrices [id];
								if (price != 0f) {
										currentExternalPrice = price.ToString ();
								}
						}
		 
				}
				return currentExternalPrice;
		}
}
