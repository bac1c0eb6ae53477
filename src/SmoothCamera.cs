using UnityEngine;

/// <summary>
/// On the main camera: follows the runner at a height above it and a distance behind it, easing
/// towards that place every LateUpdate. The camera keeps the rotation the scene gives it.
/// </summary>
public class SmoothCamera : MonoBehaviour {

	public float defaultHeight = 4f;
	public float defaultDistance = 6f;
	/// <summary>
	/// Share of the remaining gap closed per second.
	/// </summary>
	public float smooth = 3f;
	/// <summary>
	/// x of the middle lane, where the camera stays when it is not behind the runner.
	/// </summary>
	public float trackCenterX = 4.5f;

	private float height, distance;
	private bool behindForrest = true;
	private float savedHeight, savedDistance;
	private bool savedBehindForrest = true;

	// The eased place; the shake is added on top of it and never fed back into the easing.
	private Vector3 smoothPosition;
	private float currentDistance;
	private float shakeEndTime, shakeStrength;

	private Transform forrestTransform;

	void Awake () {
		height = savedHeight = defaultHeight;
		distance = savedDistance = defaultDistance;
	}

	/// <summary>
	/// Easing starts from wherever the camera is, so enabling it is the move behind the runner.
	/// </summary>
	void OnEnable () {
		forrestTransform = SceneAssembler.GetInstance().GetForrestTransform();
		smoothPosition = transform.position;
		if (forrestTransform != null) {
			currentDistance = forrestTransform.position.z - smoothPosition.z;
		}
	}

	void LateUpdate () {
		if (forrestTransform == null) {
			return;
		}
		float t = smooth * Time.deltaTime;
		Vector3 target = forrestTransform.position;

		// The distance is eased rather than z itself, so the camera does not fall behind a runner
		// that keeps speeding up.
		currentDistance = Mathf.Lerp(currentDistance, distance, t);
		smoothPosition.x = Mathf.Lerp(smoothPosition.x, behindForrest ? target.x : trackCenterX, t);
		smoothPosition.y = Mathf.Lerp(smoothPosition.y, target.y + height, t);
		smoothPosition.z = target.z - currentDistance;

		Vector3 shake = Vector3.zero;
		if (Time.time < shakeEndTime) {
			shake = new Vector3(Random.Range(-shakeStrength, shakeStrength), Random.Range(-shakeStrength, shakeStrength), 0f);
		}
		transform.position = smoothPosition + shake;
	}

	public void SetCameraPosition (float height, float distance, bool behindForrest) {
		this.height = height;
		this.distance = distance;
		this.behindForrest = behindForrest;
	}

	public void SetAndSaveCameraPosition (float height, float distance, bool behindForrest) {
		savedHeight = height;
		savedDistance = distance;
		savedBehindForrest = behindForrest;
		SetCameraPosition(height, distance, behindForrest);
	}

	public void RestoreSavedCameraPosition () {
		SetCameraPosition(savedHeight, savedDistance, savedBehindForrest);
	}

	public void RestoreDefaultCameraPosition (bool behindForrest) {
		SetCameraPosition(defaultHeight, defaultDistance, behindForrest);
	}

	/// <summary>
	/// Shakes by up to strength on x and y for time seconds; a new shake replaces a running one.
	/// </summary>
	public void ShakeCamera (float time, float strength) {
		shakeEndTime = Time.time + time;
		shakeStrength = strength;
	}
}
