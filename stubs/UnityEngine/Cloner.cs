// Part of the Unity engine stand-in: Instantiate's deep copy of objects, object trees and their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (src == null) return CopyAsset(original, map);
			GameObject copy = CopyTree(src, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, typeof(Component));
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Lifecycle.Awaken(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n).on = b.on;
				dst.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in st.children) dt.AttachChild(CopyTree(child.gameObject, map).transform);
			return dst;
		}

		// Assets (ScriptableObject, materials...): a copy of every field, with collections and plain data copied too.
		static Object CopyAsset(Object original, Dictionary<object, object> map)
		{
			// Every field is copied, serialized or not; Unity's Instantiate copies only serialized
			// fields, leaving the others as a new instance sets them.
			Object copy = original.CloneRaw();
			copy.name = original.name + "(Clone)";
			map[original] = copy;
			for (Type t = original.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object v = f.GetValue(copy);
					if (v != null && !(v is Object) && !v.GetType().IsValueType && !(v is string)) f.SetValue(copy, Copy(v, map, true));
				}
			return copy;
		}

		// Game scripts keep what the engine serializes; the stand-ins' own types keep every field.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, Type stop)
		{
			for (Type t = src.GetType(); t != null && t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					bool all = t.Assembly == typeof(Object).Assembly;
					if (f.IsInitOnly || (!all && !Serialized(f))) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, all));
				}
		}

		// A serialized string, array or list the asset leaves out is empty, not null, as the engine loads it.
		internal static void FillEmpty(object target)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly && Serialized(f) && f.GetValue(target) == null)
					{
						if (f.FieldType == typeof(string)) f.SetValue(target, "");
						else if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(f.FieldType));
					}
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);
		}

		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return Plain(t) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !IsFramework(t);
		}

		static bool Plain(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }
		static bool IsFramework(Type t) { return t.Namespace != null && t.Namespace.StartsWith("System"); }

		static object Copy(object v, Dictionary<object, object> map, bool all)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object mapped)) return mapped;
			Type t = v.GetType();
			if (v is Object || t.IsValueType || v is string || v is Delegate) return v;
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, all), i);
				return na;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
			{
				object n = Activator.CreateInstance(t);
				if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)n)[e.Key] = Copy(e.Value, map, all);
				else foreach (object item in (IList)v) ((IList)n).Add(Copy(item, map, all));
				return n;
			}
			if (!Plain(t) || IsFramework(t)) return v;
			object plain = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			// Recorded so that two references to one plain object share one copy; Unity's
			// serializer copies such objects inline, so shared references come apart.
			map[v] = plain;
			CopyFields(v, plain, map, typeof(object));
			return plain;
		}
	}
}
