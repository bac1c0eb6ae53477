// Stand-in for the Unity engine's Resources: JSON prefabs and assets under <build output>/Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Reads each resource path as a JSON file, matched folder by folder without regard to case,
	/// and caches the built object under that path: a file with a type and no components or
	/// children becomes one asset, and any other becomes a GameObject tree whose fields are set
	/// only after the whole tree exists, so @ references inside it resolve.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] artTypes = { "Texture", "AudioClip", "Material", "Mesh", "Sprite", "Shader", "Font", "AnimationClip", "PhysicMaterial" };

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			Object found = Pick(LoadFile(path), type);
			// Unlike Unity, which returns null for a missing asset, an art type with no file gives
			// a blank instance named after the last path part, cached per type and path, so
			// repeated loads return the same one.
			if (found != null || !IsArt(type)) return found;
			string key = "art:" + type.FullName + ":" + path;
			if (!cache.TryGetValue(key, out found))
			{
				found = (Object)Activator.CreateInstance(type, true);
				found.name = path.Substring(path.LastIndexOf('/') + 1);
				cache[key] = found;
			}
			return found;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
		public static Object[] LoadAll(string path, Type type)
		{
			path = path.Replace('\\', '/').Trim('/');
			var list = new List<Object>();
			string dir = Locate(path, false);
			if (dir == null)
			{
				Object one = Pick(LoadFile(path), type);
				if (one != null) list.Add(one);
				return list.ToArray();
			}
			var files = new List<string>(Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			foreach (string f in files)
			{
				string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
				Object o = Pick(LoadFile(rel.Substring(0, rel.Length - 5)), type);
				if (o != null) list.Add(o);
			}
			return list.ToArray();
		}

		// The next Load reads the file again, as after the engine unloads an asset.
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var kv in new List<KeyValuePair<string, Object>>(cache))
				if ((object)kv.Value == assetToUnload) cache.Remove(kv.Key);
		}
		internal static void ClearCache() { cache.Clear(); }

		static bool IsArt(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				if (Array.IndexOf(artTypes, t.Name) >= 0) return !type.IsAbstract;
			return false;
		}

		static Object Pick(Object o, Type type)
		{
			if (o == null || type.IsInstanceOfType(o)) return o;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		// The file or folder for a resource path, matching names without regard to case.
		static string Locate(string path, bool file)
		{
			string at = Root;
			string[] parts = path.Length == 0 ? new string[0] : path.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				bool last = i == parts.Length - 1;
				string want = last && file ? parts[i] + ".json" : parts[i];
				string next = null;
				if (Directory.Exists(at))
					foreach (string e in last && file ? Directory.GetFiles(at) : Directory.GetDirectories(at))
						if (string.Equals(Path.GetFileName(e), want, StringComparison.OrdinalIgnoreCase)) { next = e; if (Path.GetFileName(e) == want) break; }
				if (next == null) return null;
				at = next;
			}
			// An empty path names the Resources folder itself, which counts only as a folder and
			// never as a file.
			return file ? (parts.Length == 0 ? null : at) : (Directory.Exists(at) ? at : null);
		}

		static Object LoadFile(string path)
		{
			if (cache.TryGetValue(path, out Object found)) return found;
			string file = Locate(path, true);
			if (file == null) return null;
			JObject json = JObject.Parse(File.ReadAllText(file));
			string fallbackName = path.Substring(path.LastIndexOf('/') + 1);
			if (json["components"] == null && json["children"] == null && json["type"] != null)
			{
				var asset = (Object)Activator.CreateInstance(Lifecycle.FindType((string)json["type"]), true);
				asset.name = (string)json["name"] ?? fallbackName;
				Cloner.FillEmpty(asset);
				cache[path] = asset;
				if (json["fields"] is JObject fields) SetFields(asset, fields, null);
				Messages.Call(asset, "OnEnable");
				return asset;
			}
			var toSet = new List<(object, JObject)>();
			GameObject root;
			Lifecycle.loadingTemplate++;
			try { root = Build(json, fallbackName, toSet); }
			finally { Lifecycle.loadingTemplate--; }
			cache[path] = root;
			// Fields are set after the root is cached, so a res: reference back to this same path
			// gets the root instead of building the prefab again.
			foreach (var (target, fields) in toSet) SetFields(target, fields, root);
			return root;
		}

		static GameObject Build(JObject j, string fallbackName, List<(object, JObject)> toSet)
		{
			var go = new GameObject((string)j["name"] ?? fallbackName);
			go.tag = (string)j["tag"] ?? "Untagged";
			go.layer = (int?)j["layer"] ?? 0;
			go.selfActive = (bool?)j["active"] ?? true;
			if (j["components"] is JArray comps)
				foreach (JObject c in comps)
				{
					Type type = Lifecycle.FindType((string)c["type"]);
					Component comp = type == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(type, true);
					if (comp != go.transform) go.Attach(comp);
					Cloner.FillEmpty(comp);
					if (comp is Behaviour b) b.on = (bool?)c["enabled"] ?? true;
					if (c["fields"] is JObject fields) toSet.Add((comp, fields));
				}
			if (j["children"] is JArray children)
				foreach (JObject child in children) go.transform.AttachChild(Build(child, "GameObject", toSet).transform);
			return go;
		}

		static void SetFields(object target, JObject fields, GameObject root)
		{
			foreach (JProperty p in fields.Properties())
			{
				MemberInfo m = Member(target.GetType(), p.Name);
				if (m is FieldInfo f) f.SetValue(target, Convert(p.Value, f.FieldType, root));
				else if (m is PropertyInfo pi) pi.SetValue(target, Convert(p.Value, pi.PropertyType, root));
				else throw new ArgumentException("Resources: " + target.GetType().Name + " has no field " + p.Name);
			}
		}

		static MemberInfo Member(Type type, string name)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, all);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(name, all);
				if (p != null && p.CanWrite) return p;
			}
			return null;
		}

		static object Convert(JToken tok, Type type, GameObject root)
		{
			if (tok.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (tok.Type == JTokenType.String && (typeof(Object).IsAssignableFrom(type) || type == typeof(object)))
			{
				string s = (string)tok;
				if (s.StartsWith("res:")) return Load(s.Substring(4), type == typeof(object) ? typeof(Object) : type);
				if (s.StartsWith("@")) return Reference(root, s.Substring(1), type);
			}
			if (tok is JArray arr)
			{
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(type.GetElementType(), arr.Count);
					for (int i = 0; i < arr.Count; i++) a.SetValue(Convert(arr[i], type.GetElementType(), root), i);
					return a;
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					var list = (IList)Activator.CreateInstance(type);
					foreach (JToken item in arr) list.Add(Convert(item, type.GetGenericArguments()[0], root));
					return list;
				}
				float[] v = arr.ToObject<float[]>();
				float At(int i) { return i < v.Length ? v[i] : 0f; }
				if (type == typeof(Vector3)) return new Vector3(At(0), At(1), At(2));
				if (type == typeof(Vector2)) return new Vector2(At(0), At(1));
				if (type == typeof(Vector4)) return new Vector4(At(0), At(1), At(2), At(3));
				if (type == typeof(Quaternion)) return v.Length == 4 ? new Quaternion(v[0], v[1], v[2], v[3]) : Quaternion.Euler(At(0), At(1), At(2));
				if (type == typeof(Color)) return new Color(At(0), At(1), At(2), v.Length > 3 ? v[3] : 1f);
				if (type == typeof(Rect)) return new Rect(At(0), At(1), At(2), At(3));
			}
			if (tok is JObject obj && !type.IsPrimitive && type != typeof(string) && !typeof(IDictionary).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("UnityEngine"))
			{
				object plain = Activator.CreateInstance(type, true);
				SetFields(plain, obj, root);
				return plain;
			}
			return tok.ToObject(type);
		}

		// "@Child/Path" inside the prefab ("@" alone is its root): the object, or its component of the wanted type.
		static object Reference(GameObject root, string path, Type type)
		{
			Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
			if (t == null) throw new ArgumentException("Resources: no child " + path + " in " + root.name);
			if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object)) return t.gameObject;
			return t.GetComponent(type);
		}
	}
}
