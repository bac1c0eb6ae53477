/*
 * Positions this object's UIPanel once at startup according to the chosen pivot, then removes
 * itself. Only the bottom pivot moves the panel; every other value logs a message and writes back
 * the position unchanged.
 */
using UnityEngine;

public class PivotPanel : MonoBehaviour
{
	public enum Pivot 
	{
		top, 
		top_right, 
		right,
		bottom_right,
		bottom,
		bottom_left,
		left,
		top_left
	}
	
	public Pivot pivot = Pivot.bottom;
	
	private UIPanel panel;
	
	// Use this for initialization
	void Start ()
	{
		panel = GetComponent<UIPanel>();
		
		// Without a UIPanel the component disables itself and returns before touching the
		// transform or destroying itself.
		if(panel == null)
		{
			Debug.Log("Panel is null. Disabled.");
			this.enabled = false;
			return;
		}
		
		// Works on a copy that is written back below, since localPosition returns a value; x and z
		// stay as they were.
		Vector3 pos = transform.localPosition;
       
		switch(pivot)
		{
		case Pivot.top:
			Debug.Log("In development.");
			break;
		case Pivot.top_right:
			Debug.Log("In development.");
			break;
		case Pivot.right:
			Debug.Log("In development.");
			break;
		case Pivot.bottom_right:
			Debug.Log("In development.");
			break;
		case Pivot.bottom:
			// Sets y to half the clip height, so a clipRange.w of 400 gives y = 200.
			pos.y = panel.clipRange.w * 0.5f;
			break;
		case Pivot.bottom_left:
			Debug.Log("In development.");
			break;
		case Pivot.left:
			Debug.Log("In development.");
			break;
		case Pivot.top_left:
			Debug.Log("In development.");
			break;
		};
		
		transform.localPosition = pos;
		
		// Destroys only this component, not the GameObject, so the placement runs just once.
		GameObject.Destroy(this);
	}
}
