/*
 * Item whose value is picked by level from levelItemValue, with level and maxLevel kept as plain
 * fields. The array starts empty, so value reads fall back to 50 until SetMaxLevel sizes it. The
 * setters index the array with no checks.
 */
using UnityEngine;

[System.Serializable]
public class ItemUpgradable : Item, IDataUpgradable
{
		public int level;
		public int maxLevel;
		public float[] levelItemValue=new float[]{};
		 
		
		public static ItemUpgradable _Constructor (int _id, bool isScriptableObject)
		{
				ItemUpgradable itemUpgradable = null;
					itemUpgradable = ScriptableObject.CreateInstance<ItemUpgradable> ();
				 
				itemUpgradable.SetID(_id);
				return itemUpgradable;
		}
		
		public int GetLevel ()
		{
				return level;
		}
		
		public void SetLevel (int _level)
		{
				level = _level;
		}
		
		public int GetMaxLevel ()
		{
				return maxLevel;
		}
		
		/// <summary>
		/// Resizes the value array to _maxLevel entries and keeps the leading values. Growing from
		/// 2 to 4 keeps entries 0 and 1 and adds two zeros. This requires levelItemValue to be
		/// non-null.
		/// </summary>
		public void SetMaxLevel (int _maxLevel)
		{
				maxLevel = _maxLevel;
				
				float[] _levelItemValue = new float[_maxLevel];
				int length = _levelItemValue.Length < levelItemValue.Length ? _levelItemValue.Length : levelItemValue.Length; 
				System.Array.Copy (levelItemValue, _levelItemValue, length);
				levelItemValue = _levelItemValue;
		}

		/// <summary>
		/// Example: level 3 with a three-entry array is past the end and returns 50, while level 1
		/// returns the second entry.
		/// </summary>
		public override float GetItemValue ()
		{
				float itemValue = 50f;
				int _level = GetLevel ();
				if (levelItemValue != null) {
						if (levelItemValue.Length > _level) {
								itemValue = levelItemValue [_level];
						}
				}
                 
				return itemValue;
		}
		
		public void SetItemValue (int level)
		{
				levelItemValue [level] = level;
		}

		public override void SetItemValue (float _value)
		{
				levelItemValue [GetLevel ()] = _value;
		}

		public void SetItemValue (int _level, float _value)
		{
				levelItemValue [_level] = _value;
		}
		
		/// <summary>
		/// Gives the same 50 fallback for an index past the end. Unlike the parameterless getter, a
		/// null array throws here.
		/// </summary>
		public float GetItemValue (int _level)
		{
				
				float _value = 50f;
				if (levelItemValue.Length > _level) {
						_value = levelItemValue [_level];
				}
				 
				return _value;
		}

}
