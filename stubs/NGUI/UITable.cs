// Stand-in for NGUI's UITable: places the active children in rows and columns sized by their widgets, in order (by name when sorted).
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (repositionNow) Reposition();
	}

	// Each child's top-left goes to its cell's top-left; a row is as high as its tallest child,
	// a column as wide as its widest. columns 0 puts every child in one row.
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = ActiveChildren(transform, sorted);
		int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
		Bounds[] bounds = new Bounds[children.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[(children.Count + cols - 1) / cols];
		for (int i = 0; i < children.Count; i++)
		{
			bounds[i] = UIWidget.Measure(children[i], children[i]);
			Vector3 size = Vector3.Scale(bounds[i].size, children[i].localScale);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
		}
		float y = 0f;
		for (int row = 0; row < rowHeight.Length; row++)
		{
			float x = 0f;
			for (int col = 0; col < cols && row * cols + col < children.Count; col++)
			{
				int i = row * cols + col;
				Transform t = children[i];
				Vector3 min = Vector3.Scale(bounds[i].min, t.localScale), max = Vector3.Scale(bounds[i].max, t.localScale);
				t.localPosition = new Vector3(x + padding.x - min.x, y - padding.y - max.y, t.localPosition.z);
				x += colWidth[col] + padding.x * 2f;
			}
			y -= rowHeight[row] + padding.y * 2f;
		}
	}

	internal static List<Transform> ActiveChildren(Transform parent, bool sortByName)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		if (sortByName) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}
