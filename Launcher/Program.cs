// The host: runs the scenes of Scenes at a fixed frame time and takes typed commands (input and display) on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30f;
	static TextWriter output = Console.Out;

	public static void Main()
	{
		output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
		Console.SetOut(Console.Error);
		Scenes.Install();
		EngineHost.LoadScene(Scenes.Splash);
		string line;
		while ((line = Console.In.ReadLine()) != null && !Application.QuitRequested)
		{
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string arg = words.Length > 1 ? words[1].Trim() : "";
			if (words[0] == "quit") break;
			if (!Run(words[0], arg)) output.WriteLine("unknown command: " + line.Trim());
		}
		Quit();
	}

	// The app closed as a phone closes it: paused first, then quit.
	public static void Quit()
	{
		EngineHost.ApplicationPause(true);
		EngineHost.ApplicationQuit();
	}

	static bool Run(string command, string arg)
	{
		switch (command)
		{
			case "frames": Frames(int.TryParse(arg, out int n) ? n : 1); return true;
			case "click": Click(arg); return true;
			case "drag": Drag(arg); return true;
			case "type": string[] field = arg.Split(' ', 2); Type(field[0], field.Length > 1 ? field[1].Trim() : ""); return true;
			case "key": Key(arg); return true;
			case "swipe": Swipe(arg); return true;
			case "tap": Tap(); return true;
			case "pause": EngineHost.ApplicationPause(true); return true;
			case "resume": EngineHost.ApplicationPause(false); return true;
			case "show": output.Write(Show()); return true;
		}
		return false;
	}

	// Frames at the fixed frame time, each followed by the renderer's part (what became visible); stops when the game quits.
	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Application.QuitRequested; i++)
		{
			EngineHost.Step(FrameTime);
			Scenes.UpdateVisibility();
		}
	}

	// NGUI delivers a click as "OnClick" to the object under the finger: here the active object of that name (or path
	// ROW/NAME: its parent's name, then its own), one under a UI root first.
	public static void Click(string name)
	{
		GameObject target = Find(name);
		if (target == null) return;
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Frames(1);
	}

	// A finger's drag on the named object, as NGUI delivers it: pressed, moved DX pixels along x over three frames
	// ("OnDrag" with each move), released.
	public static void Drag(string arg)
	{
		int cut = arg.LastIndexOf(' ');
		if (cut < 0 || !float.TryParse(arg.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float dx))
		{
			output.WriteLine("drag NAME DX");
			return;
		}
		GameObject target = Find(arg.Substring(0, cut).Trim());
		if (target == null) return;
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Frames(1);
		for (int i = 0; i < 3; i++)
		{
			target.SendMessage("OnDrag", new Vector2(dx / 3f, 0f), SendMessageOptions.DontRequireReceiver);
			Frames(1);
		}
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Frames(1);
	}

	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		GameObject target = null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (Matches(t, names) && (target == null || (target.GetComponentInParent<UIRoot>() == null && t.GetComponentInParent<UIRoot>() != null)))
				target = t.gameObject;
		if (target == null) output.WriteLine("no active object named " + path);
		return target;
	}

	// The object's name is the path's last, its parent's the one before, and so on; NAME#N is the Nth of the active
	// siblings of that name (the rows of a list that all have one name).
	static bool Matches(Transform t, string[] names)
	{
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || (t.name != names[i] && Numbered(t) != names[i])) return false;
		return true;
	}

	static string Numbered(Transform t)
	{
		if (t.parent == null) return t.name;
		int n = 0, of = 0;
		foreach (Transform s in t.parent)
			if (s.name == t.name && s.gameObject.activeSelf) { of++; if (s == t) n = of; }
		return of > 1 ? t.name + "#" + n : t.name;
	}

	// NGUI's input writes what is typed into its label: here the label of the active object of that name (or path).
	public static void Type(string name, string text)
	{
		UILabel field = Find(name)?.GetComponent<UILabel>();
		if (field == null) { output.WriteLine("no field named " + name); return; }
		field.text = text;
		Frames(1);
	}

	public static void Key(string name)
	{
		if (!Enum.TryParse(name, true, out KeyCode key)) { output.WriteLine("no key named " + name); return; }
		Input.SetKey(key, true);
		Frames(1);
		Input.SetKey(key, false);
	}

	public static void Swipe(string direction)
	{
		float length = UnityEngine.Screen.height * 0.2f;
		switch (direction)
		{
			case "left": Touches(new Vector2(-length, 0f)); break;
			case "right": Touches(new Vector2(length, 0f)); break;
			case "up": Touches(new Vector2(0f, length)); break;
			case "down": Touches(new Vector2(0f, -length)); break;
			default: output.WriteLine("swipe left|right|up|down"); break;
		}
	}

	public static void Tap() { Touches(Vector2.zero); }

	// A finger down at the screen's centre, moved by half the stroke, then lifted at its end: one frame each (no stroke is a tap).
	static void Touches(Vector2 stroke)
	{
		float x = UnityEngine.Screen.width / 2f, y = UnityEngine.Screen.height / 2f;
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Frames(1);
		Input.SetTouches(new Touch { position = new Vector2(x + stroke.x / 2f, y + stroke.y / 2f), phase = TouchPhase.Moved });
		Frames(1);
		Input.SetTouches(new Touch { position = new Vector2(x + stroke.x, y + stroke.y), phase = TouchPhase.Ended });
		Frames(1);
	}

	// Each active GUI root with its visible labels, sprites and enabled buttons, in hierarchy order; a name that several
	// of them share is given as its path for click (ROW/NAME).
	public static string Show()
	{
		var text = new StringBuilder();
		foreach (UIRoot root in UnityEngine.Object.FindObjectsOfType<UIRoot>())
		{
			text.AppendLine(root.name);
			var shared = new HashSet<string>();
			var seen = new HashSet<string>();
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (!seen.Add(t.name)) shared.Add(t.name);
			Describe(root.transform, 1f, shared, text);
		}
		return text.ToString();
	}

	static void Describe(Transform t, float alpha, HashSet<string> shared, StringBuilder text)
	{
		foreach (UIRect rect in t.GetComponents<UIRect>()) alpha *= rect.alpha;
		if (alpha > 0.01f)
		{
			string name = shared.Contains(t.name) && t.parent != null ? Numbered(t.parent) + "/" + t.name : t.name;
			foreach (Component c in t.GetComponents<Component>())
			{
				if (c is UILabel label && label.enabled && !string.IsNullOrEmpty(label.text)) text.AppendLine("  label " + name + ": " + label.text);
				else if (c is UISprite sprite && sprite.enabled) text.AppendLine("  sprite " + name + ": " + sprite.spriteName);
				else if (c is UIButton button && button.isEnabled) text.AppendLine("  button " + name);
			}
		}
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) Describe(child, alpha, shared, text);
	}
}
