// Stand-in for NGUI's UIGrid: places the active children in fixed-size cells, in order (by name when sorted).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) Reposition();
	}

	// Cells run along x (Horizontal) or down y (Vertical), wrapping after maxPerLine when it is set.
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = UITable.ActiveChildren(transform, sorted);
		for (int i = 0; i < children.Count; i++)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 pos = arrangement == Arrangement.Horizontal
				? new Vector3(along * cellWidth, -across * cellHeight, 0f)
				: new Vector3(across * cellWidth, -along * cellHeight, 0f);
			pos.z = children[i].localPosition.z;
			children[i].localPosition = pos;
		}
	}
}
