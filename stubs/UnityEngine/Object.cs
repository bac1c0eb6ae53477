// Stand-in for the Unity engine's UnityEngine.Object: identity, names, Unity's null semantics, Destroy/Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		/// <summary>
		/// A destroyed object still gives its name in this stub, while Unity throws a
		/// MissingReferenceException for it.
		/// </summary>
		public virtual string name { get { return objName; } set { objName = value; } }

		public int GetInstanceID() { return id; }
		/// <summary>
		/// This stub gives the short type name, as "Player (GameObject)", while Unity gives the
		/// full one, as "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		/// <summary>
		/// Here an argument that is not an Object counts as null, so a destroyed object equals it;
		/// Unity returns false for such an argument.
		/// </summary>
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal Object CloneRaw()
		{
			Object c = (Object)MemberwiseClone();
			c.id = ++nextId;
			return c;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj) && !IsTemplate(obj)) Lifecycle.Destroy(obj, t); }

		// Loaded prefabs are assets: the engine refuses to destroy them.
		static bool IsTemplate(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go == null || !go.template) return false;
			Debug.LogError("Destroying assets is not permitted: " + go.name);
			return true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, position, rotation); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

		// Only live scene objects that are active in the hierarchy, as the engine does; never Resources templates.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Lifecycle.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
