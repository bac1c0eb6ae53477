// Stand-in for NGUI's UIDragScrollView: a finger's drag on this object scrolls the scroll view it is in.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView scrollView;

	void OnDrag(Vector2 delta)
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView != null) scrollView.Drag(delta);
	}
}
