using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps one object per key as an XML file under Application.persistentDataPath. Only public fields
/// and read/write properties of public types are kept, so a stored type must be public and have a
/// parameterless constructor.
/// </summary>
public class DataStore<T> where T : class
{
	private static XmlSerializer serializer;

	public string GetPath (string name)
	{
		return Path.Combine (Application.persistentDataPath, name);
	}

	public void Store (T data, string key)
	{
		using (FileStream file = File.Create (GetPath (key))) {
			GetSerializer ().Serialize (file, data);
		}
	}

	/// <summary>
	/// Null when nothing is stored under the key.
	/// </summary>
	public T Retrieve (string key)
	{
		string path = GetPath (key);
		if (!File.Exists (path))
			return null;

		using (FileStream file = File.OpenRead (path)) {
			return (T)GetSerializer ().Deserialize (file);
		}
	}

	/// <summary>
	/// The item lists may hold subclasses of their element type (an ItemPurchasableSimple in a list
	/// of ItemSimple), so every concrete Item is a known type.
	/// </summary>
	private static XmlSerializer GetSerializer ()
	{
		if (serializer == null) {
			Type[] items = typeof(Item).Assembly.GetTypes ().Where (t => t.IsSubclassOf (typeof(Item)) && !t.IsAbstract).ToArray ();
			serializer = new XmlSerializer (typeof(T), items);
		}
		return serializer;
	}
}
