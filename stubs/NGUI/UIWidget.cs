// Stand-in for NGUI's UIWidget: a rectangle of the UI (size centred on its transform, colour and alpha); nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = Mathf.Clamp01(value); }
	}

	public Bounds CalculateBounds(Transform relativeTo)
	{
		return Measure(transform, relativeTo);
	}

	// The box holding the rectangles of every widget under root, in relativeTo's space.
	internal static Bounds Measure(Transform root, Transform relativeTo)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
		foreach (UIWidget w in widgets)
		{
			float x = w.width * 0.5f, y = w.height * 0.5f;
			foreach (Vector3 corner in new[] { new Vector3(-x, -y, 0f), new Vector3(x, y, 0f) })
			{
				Vector3 p = w.transform.TransformPoint(corner);
				if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
