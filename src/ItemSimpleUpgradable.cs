/*
 * Upgradable item that also counts an owned amount up to maxAmount (1 by default). It meets the
 * simple-data interface as well as the level-based one it inherits from ItemUpgradable.
 */
using UnityEngine;

[System.Serializable]
public class ItemSimpleUpgradable : ItemUpgradable, IDataSimple
{
		public int amount;
		public int maxAmount = 1;
		
		/// <summary>
		/// The flag chooses between a ScriptableObject instance and a plain constructed one, and
		/// both get the id.
		/// </summary>
		public static ItemSimpleUpgradable _Constructor (int _id, bool isScriptableObject)
		{
				ItemSimpleUpgradable itemSimpleUpgradable = null;
				if (isScriptableObject) {
						itemSimpleUpgradable = ScriptableObject.CreateInstance<ItemSimpleUpgradable> ();
				} else {
						itemSimpleUpgradable = new ItemSimpleUpgradable ();
				}
				itemSimpleUpgradable.SetID(_id);
				return itemSimpleUpgradable;
		}
		
		public int GetAmount ()
		{
				return amount;
		}
		
		public void SetAmount (int _valueAmount)
		{
				amount = _valueAmount;
		}
		
		public int GetMaxAmount ()
		{
				return maxAmount;
		}
		
		public void SetMaxAmount (int _maxAmount)
		{
				maxAmount = _maxAmount;
		}
}
