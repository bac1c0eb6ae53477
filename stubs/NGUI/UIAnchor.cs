// Stand-in for NGUI's UIAnchor: keeps its object at a side of the screen (in its UI root's units), moved by a part of the screen size.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		Vector2 size = AreaSize(null, gameObject);
		float fx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? -0.5f
			: side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 0.5f : 0f;
		float fy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? -0.5f
			: side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 0.5f : 0f;
		Vector3 p = new Vector3((fx + relativeOffset.x) * size.x, (fy + relativeOffset.y) * size.y, 0f);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (root != null) p = root.transform.TransformPoint(p);
		p.z = transform.position.z;
		transform.position = p;
	}

	// The container's widget or clip size, else the screen's size in the UI root's units.
	internal static Vector2 AreaSize(GameObject container, GameObject from)
	{
		if (container != null)
		{
			UIWidget w = container.GetComponent<UIWidget>();
			if (w != null) return new Vector2(w.width, w.height);
			UIPanel p = container.GetComponent<UIPanel>();
			if (p != null && p.clipRange.z > 0f) return new Vector2(p.clipRange.z, p.clipRange.w);
		}
		UIRoot root = NGUITools.FindInParents<UIRoot>(from);
		float adjust = root != null ? root.pixelSizeAdjustment : 1f;
		return new Vector2(Screen.width * adjust, Screen.height * adjust);
	}
}
