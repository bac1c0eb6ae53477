/*
 * Static helpers for NGUI hierarchies. The Find methods search all children of the given object,
 * inactive ones included. Each returns the first component whose object has exactly the given
 * name, or null if none does.
 */
using System;
using UnityEngine;

public class GUIUtils {

	public GUIUtils()
	{
	}

	/**
	 * Finds widget by name
	 */
	public static UIWidget FindWidgetByName(GameObject widget, string name) {
		UIWidget[] l = widget.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget w in l) {
			if (w.name.Equals(name))
				return w;
		}
		return null;
	}

	/**
	 * Finds label by name
	 */
	public static UILabel FindLabelByName(GameObject widget, string name) {
		UILabel[] l = widget.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel w in l) {
			if (w.name.Equals(name))
				return w;
		}
		return null;
	}

	public static TweenColor FindTweenColor(GameObject widget, string name) {
		TweenColor[] l = widget.GetComponentsInChildren<TweenColor>(true);
		foreach (TweenColor w in l) {
			if (w.name.Equals(name))
				return w;
		}
		return null;
	}

	public static UILocalize FindLocalizeByName(GameObject widget, string name) {
		UILocalize[] l = widget.GetComponentsInChildren<UILocalize>(true);
		foreach (UILocalize w in l) {
			if (w.name.Equals(name))
				return w;
		}
		return null;
	}

	public static UISprite FindSpriteByName(GameObject widget, string name) {
		UISprite[] l = widget.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite w in l) {
			if (w.name.Equals(name))
				return w;
		}
		return null;
	}

	/// <summary>
	/// Scales a screen-width fraction to pixels: 0.05 on a 1280-pixel-wide screen gives 64.
	/// </summary>
	public static float FontSize(float percentajeX){
		return Screen.width*percentajeX;
	}

	/// <summary>
	/// Each channel is scaled to 0–255 and truncated, and alpha is dropped, so mid-grey (0.5) gives
	/// "7F7F7F".
	/// </summary>
	public static string ColorToHex(Color color) {
		return ((byte)(color.r*255)).ToString("X2") + ((byte)(color.g*255)).ToString("X2") + ((byte)(color.b*255)).ToString("X2");
	}
}
