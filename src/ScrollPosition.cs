using UnityEngine;

/// <summary>
/// The map's scroll: places it so a pedestal is in view, measured as GUIMapMainMenu's scroll
/// tween does (the pedestal's local height over its scale, times the scroll's scale).
/// </summary>
public class ScrollPosition : MonoBehaviour
{
	/// <summary>
	/// A null target puts the scroll back at the start of the map.
	/// </summary>
	public void ScrollToAPosition(Transform target)
	{
		Vector3 position = transform.localPosition;
		position.y = (target != null) ? transform.localScale.y * target.localPosition.y / target.localScale.y : 0f;
		transform.localPosition = position;
	}
}
