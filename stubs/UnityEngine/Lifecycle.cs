// Part of the Unity engine stand-in: the scene's objects and the script lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal static int loadingTemplate, deferring;
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static void Register(GameObject go) { scene.Add(go); }
		public static GameObject[] SceneObjects() { return scene.ToArray(); }

		public static MonoBehaviour[] Scripts()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list.ToArray();
		}

		// Looks a type up by name (full, or short outside System) in every loaded assembly, loading the game's own
		// (Assembly-CSharp) if it is not in yet.
		public static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				if (pass == 1) try { System.Reflection.Assembly.Load("Assembly-CSharp"); } catch (System.IO.IOException) { }
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] all;
					try { all = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types; }
					foreach (Type t in all)
						if (t != null && (t.FullName == name || (t.Name == name && Better(t, found)))) found = t;
				}
			}
			if (found == null) throw new ArgumentException("No type named " + name);
			return types[name] = found;
		}

		// A short name means an engine or game object type before any other of that name.
		static bool Better(Type t, Type found)
		{
			if (found != null && typeof(Object).IsAssignableFrom(found)) return false;
			return typeof(Object).IsAssignableFrom(t) || (found == null && !(t.Namespace ?? "").StartsWith("System"));
		}

		public static void Added(Component c)
		{
			if (c is MonoBehaviour mb && c.go.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (deferring > 0) { if (!pending.Contains(mb)) pending.Add(mb); return; }
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.onEnabled = true;
				Messages.Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.onEnabled) return;
			mb.onEnabled = false;
			Messages.Call(mb, "OnDisable");
		}

		public static void FlushPending()
		{
			while (deferring == 0 && pending.Count > 0)
			{
				MonoBehaviour mb = pending[0];
				pending.RemoveAt(0);
				if (!mb.destroyed && mb.go != null && mb.go.activeInHierarchy) Activate(mb);
			}
		}

		static List<MonoBehaviour> ScriptsIn(GameObject root)
		{
			var list = new List<MonoBehaviour>();
			foreach (Transform t in root.transform.GetComponentsInChildren<Transform>(true))
				foreach (Component c in t.gameObject.components)
					if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			return list;
		}

		// Awake and OnEnable for the scripts of a new object tree (Instantiate, a built scene object).
		public static void Awaken(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			foreach (MonoBehaviour mb in ScriptsIn(root))
				if (mb.go.activeInHierarchy) Activate(mb);
		}

		public static void ActiveChanged(GameObject go, bool was)
		{
			if (go.template || go.activeInHierarchy == was) return;
			foreach (MonoBehaviour mb in ScriptsIn(go))
			{
				if (was) { Deactivate(mb); Scheduler.StopAll(mb); }
				else if (mb.go.activeInHierarchy) Activate(mb);
			}
		}

		public static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.go == null || !mb.go.activeInHierarchy || !mb.awoken) return;
			if (mb.enabled) Activate(mb);
			else Deactivate(mb);
		}

		public static void Destroy(Object obj, float delay) { toDestroy.Add((obj, Time.time + delay)); }

		public static void DestroyDue()
		{
			foreach (var d in toDestroy.ToArray())
				if (d.at <= Time.time)
				{
					toDestroy.Remove(d);
					DestroyNow(d.obj);
				}
		}

		public static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			// A Transform passed here takes its whole GameObject with it in this stub, while Unity
			// refuses to destroy a Transform component and only logs an error.
			if (obj is GameObject go)
			{
				List<MonoBehaviour> scripts = go.activeInHierarchy ? ScriptsIn(go) : new List<MonoBehaviour>();
				foreach (MonoBehaviour mb in scripts) Deactivate(mb);
				foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true))
				{
					foreach (Component c in t.gameObject.components.ToArray()) Remove(c);
					t.gameObject.destroyed = true;
					scene.Remove(t.gameObject);
				}
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) Deactivate(mb);
				Remove(c);
				c.go?.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
				if (obj is ScriptableObject) Messages.Call(obj, "OnDestroy");
			}
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				Scheduler.StopAll(mb);
				Scheduler.CancelInvoke(mb);
				if (mb.awoken) Messages.Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		public static void Start(MonoBehaviour mb)
		{
			mb.started = true;
			if (Messages.Call(mb, "Start") is IEnumerator routine) Scheduler.Start(mb, routine, "Start");
		}

		// Destroys the scene's objects: all of them, or those not kept by DontDestroyOnLoad.
		public static void Clear(bool all)
		{
			foreach (GameObject go in SceneObjects())
				if (!go.destroyed && go.transform.parent == null && (all || !go.keep)) DestroyNow(go);
			if (all)
			{
				scene.Clear();
				pending.Clear();
				toDestroy.Clear();
				deferring = loadingTemplate = 0;
			}
		}
	}
}
