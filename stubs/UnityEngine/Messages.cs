// Part of the Unity engine stand-in: finds and calls script methods by name, as the engine's messages do.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// [0] the most derived method without parameters, [1] the one with one parameter.
		static MethodInfo[] Lookup(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && n < 2 && found[n] == null && !m.IsGenericMethodDefinition) found[n] = m;
				}
			cache[(type, name)] = found;
			return found;
		}

		public static MethodInfo Find(Type type, string name, bool withArg)
		{
			MethodInfo[] m = Lookup(type, name);
			return withArg ? m[1] ?? m[0] : m[0] ?? m[1];
		}

		public static bool Has(object target, string name) { return Lookup(target.GetType(), name)[0] != null; }

		// Calls a method without parameters; returns its result (a coroutine Start returns an IEnumerator).
		public static object Call(object target, string name)
		{
			MethodInfo m = Lookup(target.GetType(), name)[0];
			return m == null ? null : Invoke(target, m, null);
		}

		public static bool CallWith(object target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, true);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) Invoke(target, m, null);
			else
			{
				Type pt = ps[0].ParameterType;
				if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
				Invoke(target, m, new[] { value });
			}
			return true;
		}

		// Sends to every script on an active object, enabled or not, as SendMessage does.
		public static bool Send(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= CallWith(c, name, value);
			return any;
		}

		// Exceptions in scripts are logged and the frame goes on, as in the engine.
		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
	}
}
