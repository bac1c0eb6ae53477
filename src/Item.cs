/*
 * Abstract base for serializable item assets. It stores name, id, type, subtype, icon and
 * description as public fields and exposes them through getter and setter pairs for the data
 * interfaces. The numeric item value is left to subclasses.
 */
using UnityEngine;

[System.Serializable]
public abstract class Item : ScriptableObject, IData, IDataDescription, IItem
{
		/// <summary>
		/// This field hides the inherited name property, so GetName and ToString return this string
		/// rather than the Unity object name.
		/// </summary>
		public string name;
		public int id;
		public int type;
		public int subType;
		public string icon;
		public string description;

		public string GetName ()
		{
				return this.name;
		}

		public void SetName (string _name)
		{
				name = _name;
		}

		public string GetDescription ()
		{
				return this.description;
		}

		public void SetDescription (string _description)
		{
				description = _description;
		}

		public int GetID ()
		{
				return id;
		}

		public void SetID (int _id)
		{
				id = _id;
		}

		public int GetDataType ()
		{
				return type;
		}

		public void SetDataType (int _type)
		{
				type=_type;
		}

		public int GetDataSubtype ()
		{
				return subType;
		}

		public void SetDataSubtype (int subType)
		{
				this.subType = subType;
		}

		public string GetIcon ()
		{
				return icon;
		}

		public void SetIcon (string _icon)
		{
				icon = _icon;
		}

		/// <summary>
		/// Each subclass decides the value, either as one flat float or as an entry picked by
		/// level.
		/// </summary>
		public abstract float GetItemValue ();
		
		public abstract void SetItemValue (float _value);
		 
		public override string ToString ()
		{
				return name;
		}

}
