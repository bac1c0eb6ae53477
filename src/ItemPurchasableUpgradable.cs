/*
 * Purchasable whose value and price depend on a level. levelItemValue and priceUpgradable are
 * parallel arrays indexed by level, minLevel holds the current level and maxLevel sizes both
 * arrays. SetMaxLevel must run before the per-level setters, since those index the arrays
 * directly. GetPrice and GetItemValue() return zero when the array is null or the level is past
 * its end.
 */
using UnityEngine;

[System.Serializable]
public class ItemPurchasableUpgradable : Item, IPurchasableUpgradable
{
		public float[] levelItemValue;
		public Vector3[] priceUpgradable;
		public int minLevel;
		public int maxLevel;
		public int fk;
		
		public static ItemPurchasableUpgradable _Constructor (IData _parent, int _id)
		{
				ItemPurchasableUpgradable itemPurchasableUpgradable = ScriptableObject.CreateInstance<ItemPurchasableUpgradable> ();
				itemPurchasableUpgradable.SetID(_id);
				itemPurchasableUpgradable.SetDataType (_parent.GetDataType ());
				itemPurchasableUpgradable.SetFK (_parent.GetID ());

				return itemPurchasableUpgradable;
		}
		 
		/// <summary>
		/// Example: with three prices, level 2 returns the third price and level 3 returns
		/// Vector3.zero. A negative level passes the length test and throws.
		/// </summary>
		public Vector3 GetPrice (int _level)
		{
				if (priceUpgradable != null) {
						if (priceUpgradable.Length > _level) {
								return priceUpgradable [_level];
						}
				}
				
				return Vector3.zero;
		}
		
		public Vector3[] GetPrices ()
		{
				return priceUpgradable;
		}
		
		public void SetPrice (int _level, Vector3 _price)
		{
				priceUpgradable [_level] = _price;
		}
		
		public void SetPrices (Vector3[] _prices)
		{
				priceUpgradable = _prices;
		}
		
		/// <summary>
		/// The current level lives in minLevel, and GetItemValue() and SetItemValue(float) read it
		/// from here.
		/// </summary>
		public int GetLevel ()
		{
				return minLevel;
		}
		
		public void SetLevel (int _level)
		{
				minLevel = _level;
		}
		
		public int GetMaxLevel ()
		{
				return maxLevel;
		}
		
		/// <summary>
		/// Resizes both arrays to _maxLevel entries and keeps the leading values. Growing from 3 to
		/// 5 keeps entries 0 to 2 and zero-fills 3 and 4, while shrinking from 5 to 2 keeps only
		/// entries 0 and 1. A negative value throws when the arrays are created.
		/// </summary>
		public void SetMaxLevel (int _maxLevel)
		{
				maxLevel = _maxLevel;
				{
						float[] _levelItemValue = new float[_maxLevel];
						
						if (levelItemValue != null) {
								// Copying the shorter of the two lengths keeps Array.Copy inside
								// both arrays, whether the array grows or shrinks.
								int arrayLength = _levelItemValue.Length < levelItemValue.Length ? _levelItemValue.Length : levelItemValue.Length; 
								System.Array.Copy (levelItemValue, _levelItemValue, arrayLength);
						}
						levelItemValue = _levelItemValue;
				}
				{
						Vector3[] _priceUpgradable = new Vector3[_maxLevel];
						
						if (priceUpgradable != null) {
								int arrayLength = _priceUpgradable.Length < priceUpgradable.Length ? _priceUpgradable.Length : priceUpgradable.Length; 
								System.Array.Copy (priceUpgradable, _priceUpgradable, arrayLength);
						}
						priceUpgradable = _priceUpgradable;
				}
		}

		/// <summary>
		/// Returns 0 when there is no array or the current level is past its end, so values read
		/// before SetMaxLevel are 0.
		/// </summary>
		public override float GetItemValue ()
		{
				float itemValue = 0f;
				if (levelItemValue != null) {
						if (levelItemValue.Length > GetLevel ()) {
								itemValue = levelItemValue [GetLevel ()];
						}
				}
				return itemValue;
		}

		/// <summary>
		/// Unlike the getter, this indexes the array with no bounds check, so the current level
		/// must already be below maxLevel.
		/// </summary>
		public override void SetItemValue (float _value)
		{
				levelItemValue [GetLevel ()] = _value;
		}

		public void SetItemValue (int _level, float _valueLevel)
		{
				levelItemValue [_level] = _valueLevel;
		}
		
		public float GetItemValue (int _level)
		{
				return levelItemValue [_level];	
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
