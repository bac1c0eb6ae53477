using UnityEngine;

/// <summary>
/// On the main camera: SetFoV moves the field of view to a new value at a steady pace.
/// </summary>
public class SetFieldOfView : MonoBehaviour {

	/// <summary>
	/// Degrees per second; 80 to 110 takes half a second.
	/// </summary>
	public float speed = 60f;

	private Camera myCamera;
	private float targetFoV;

	void Awake () {
		myCamera = GetComponent<Camera>();
		targetFoV = myCamera.fieldOfView;
	}

	void Update () {
		float step = speed * Time.deltaTime;
		myCamera.fieldOfView += Mathf.Clamp(targetFoV - myCamera.fieldOfView, -step, step);
	}

	public void SetFoV (float fieldOfView) {
		targetFoV = fieldOfView;
	}
}
