// Stand-in for NGUI's UIStretch: sizes its widget (or scale) to a part of its container's size, or of the screen's.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both }

	public Camera uiCamera;
	public GameObject container;
	public Style style = Style.None;
	public Vector2 relativeSize = Vector2.one;

	void Update()
	{
		if (style == Style.None) return;
		Vector2 size = UIAnchor.AreaSize(container, gameObject);
		UIWidget widget = GetComponent<UIWidget>();
		Vector3 scale = transform.localScale;
		if (style != Style.Vertical)
		{
			if (widget != null) widget.width = Mathf.RoundToInt(size.x * relativeSize.x);
			else scale.x = size.x * relativeSize.x;
		}
		if (style != Style.Horizontal)
		{
			if (widget != null) widget.height = Mathf.RoundToInt(size.y * relativeSize.y);
			else scale.y = size.y * relativeSize.y;
		}
		if (widget == null) transform.localScale = scale;
	}
}
