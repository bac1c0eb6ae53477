// Stand-in for the engine's animation: legacy Animation and AnimationState, Animator and its parameters, AnimationCurve (state only, no poses).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	[Serializable]
	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		// A state is made for any clip name asked for, as no clips are imported.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null };
					states.Add(s);
				}
				return s;
			}
		}

		// The default clip; without one the first state known stands for it.
		public bool Play()
		{
			if (clip != null) return Play(clip.name);
			return states.Count > 0 && Play(states[0].name);
		}
		// Stops the other states; a state already playing goes on without rewinding.
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in states)
				if (s != target) { s.enabled = false; s.time = 0; }
			target.enabled = true;
			target.weight = 1f;
			return true;
		}
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Sample() { }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo(string state) { this.state = state; }
		public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
	}

	// An animator controller asset: the states its parameters lead to, each with the float curves its clip drives.
	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorControllerState> states = new List<AnimatorControllerState>();
	}

	[Serializable]
	public class AnimatorControllerState
	{
		public string name;
		// Entered when this integer parameter takes this value; left when it takes another.
		public string parameter;
		public int value;
		public Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		string state;
		AnimatorControllerState playing;
		float enteredAt;

		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;

		// A float its playing state's clip drives follows the clip's curve (seconds since the state began, at the
		// animator's speed, in game time); any other is the value last set.
		public float GetFloat(string name)
		{
			if (playing != null && playing.curves.TryGetValue(name, out AnimationCurve curve)) return curve.Evaluate((Time.time - enteredAt) * speed);
			float v; floats.TryGetValue(name, out v); return v;
		}
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetInteger(string name, int value)
		{
			ints[name] = value;
			if (playing != null && playing.parameter == name && playing.value != value) playing = null;
			AnimatorControllerState next = runtimeAnimatorController?.states.Find(s => s.parameter == name && s.value == value);
			if (next != null && next != playing) Play(next.name);
		}
		public int GetInteger(string name) { int v; ints.TryGetValue(name, out v); return v; }
		// No state of the controllers here is led to by a bool or a trigger.
		public void SetBool(string name, bool value) { }
		public void SetTrigger(string name) { }

		public void Play(string stateName)
		{
			state = stateName;
			playing = runtimeAnimatorController?.states.Find(s => s.name == stateName);
			enteredAt = Time.time;
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] k = new Keyframe[0];

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])k.Clone(); }
			set { k = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); }
		}

		// Cubic Hermite between the keys around t, as the engine does; clamped outside the first and last key.
		public float Evaluate(float t)
		{
			if (k.Length == 0) return 0f;
			if (t <= k[0].time) return k[0].value;
			if (t >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 1;
			while (k[i].time < t) i++;
			Keyframe a = k[i - 1], b = k[i];
			float dt = b.time - a.time;
			if (dt <= 0 || float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
				+ (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}
}
