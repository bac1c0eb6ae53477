// Stand-in for NGUI's UILabel: a widget showing text; its printed size is measured from the text at a fixed glyph size.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Effect effectStyle = Effect.None;
	public int fontSize = 20;

	// Each glyph is taken as half the font size wide and each line as one font size high.
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(text)) return Vector2.zero;
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
		}
	}

	// The size is measured when read, so there is nothing to refresh ahead of it.
	public void UpdateNGUIText() {}
}
