// Part of the Unity engine stand-in: Invoke timers, coroutines and the answers of outside services (a store's, a social SDK's).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds three queues that the frame loop drains through RunInvokes and RunCoroutines: a
	/// service answer waits for a later frame than the one it was queued in, a timer fires once it
	/// is due by Time.time and then drops or moves on by its rate, and a coroutine resumes when its
	/// wait ends.
	/// </summary>
	internal static class Scheduler
	{
		class Timer { public MonoBehaviour owner; public string method; public float due, rate; }

		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(int frame, System.Action answer)> answers = new List<(int, System.Action)>();

		// An outside service answers a call on the next frame, after the call has returned.
		public static void Answer(System.Action answer) { answers.Add((Time.frameCount, answer)); }

		public static void Invoke(MonoBehaviour mb, string method, float time, float rate)
		{
			timers.Add(new Timer { owner = mb, method = method, due = Time.time + time, rate = rate });
		}
		public static void CancelInvoke(MonoBehaviour mb) { timers.RemoveAll(t => t.owner == (object)mb); }
		public static void CancelInvoke(MonoBehaviour mb, string method) { timers.RemoveAll(t => t.owner == (object)mb && t.method == method); }
		public static bool IsInvoking(MonoBehaviour mb) { return timers.Exists(t => t.owner == (object)mb); }

		public static void RunInvokes()
		{
			foreach (var a in answers.ToArray())
			{
				if (a.frame == Time.frameCount) continue;
				answers.Remove(a);
				try { a.answer(); }
				catch (System.Exception e) { Debug.LogException(e); }
			}
			foreach (Timer t in timers.ToArray())
			{
				if (!timers.Contains(t) || t.due > Time.time) continue;
				if (t.owner.destroyed) { timers.Remove(t); continue; }
				if (t.rate < 0f) timers.Remove(t);
				else t.due += t.rate;
				if (Messages.Find(t.owner.GetType(), t.method, false) == null) Debug.LogError("Invoke: no method " + t.method + " on " + t.owner.GetType().Name);
				else Messages.CallWith(t.owner, t.method, null);
			}
		}

		public static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (mb.go != null && !mb.go.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive");
				return null;
			}
			var c = new Coroutine { owner = mb, methodName = method };
			c.stack.Add(routine);
			routines.Add(c);
			Advance(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			c.waitFor = null;
			c.resumeAt = 0f;
			while (!c.done)
			{
				IEnumerator top = c.stack[c.stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.RemoveAt(c.stack.Count - 1);
					if (c.stack.Count == 0) Finish(c);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Add(nested); continue; }
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				else if (y is Coroutine || y is WWW) c.waitFor = y;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
		}

		static bool Waiting(Coroutine c)
		{
			// A coroutine never resumes in the frame it last ran in, so a plain yield waits
			// exactly one frame.
			if (c.frame == Time.frameCount || c.resumeAt > Time.time) return true;
			if (c.waitFor is Coroutine other) return !other.done;
			if (c.waitFor is WWW www) return !www.isDone;
			return false;
		}

		public static void RunCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { Finish(c); continue; }
				if (!Waiting(c)) Advance(c);
			}
		}

		public static void Stop(MonoBehaviour mb, string method)
		{
			foreach (Coroutine c in routines.ToArray()) if (c.owner == (object)mb && c.methodName == method) Finish(c);
		}

		public static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine c in routines.ToArray()) if (c.owner == (object)mb) Finish(c);
		}

		public static void Clear()
		{
			timers.Clear();
			answers.Clear();
			foreach (Coroutine c in routines.ToArray()) Finish(c);
		}
	}
}
