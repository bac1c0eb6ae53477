// Stand-in for the Unity engine's Input and Screen: state that the host sets; per-frame states clear after each Step.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		// The host is a phone: the engine reports its first touch as mouse button 0.
		public static Vector3 mousePosition { get { return touchList.Length > 0 ? new Vector3(touchList[0].position.x, touchList[0].position.y, 0f) : Vector3.zero; } }
		public static bool GetMouseButton(int button) { return MouseTouch(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
		public static bool GetMouseButtonDown(int button) { return MouseTouch(button, TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return MouseTouch(button, TouchPhase.Ended, TouchPhase.Canceled); }
		static bool MouseTouch(int button, params TouchPhase[] phases)
		{
			return button == 0 && touchList.Length > 0 && System.Array.IndexOf(phases, touchList[0].phase) >= 0;
		}

		// The touches of the coming frame; they clear after it.
		public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void EndFrame()
		{
			down.Clear();
			touchList = new Touch[0];
		}
		internal static void Reset()
		{
			EndFrame();
			held.Clear();
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}
}
