/*
 * Keeps the camera trailing the kid each frame: x fixed at 4.5, y raised by offsetY, z shifted by
 * offsetZ; a kid at (3.5, 0, 10) puts it at (4.5, 4.19, 5.48).
 */
using UnityEngine;

public class CameraFollowForrest : MonoBehaviour {
	
	public Transform forrestKidTransform;	
	
	public float offsetY = 4.19f;			
	
	public float offsetZ = -4.52f;			
	
	private Transform myTransform;
	
	private Vector3 newPosition;
	
	void Reset() {
		offsetY = 4.19f;
		offsetZ = -4.52f;
	}
	
	void Start() {
		
		myTransform = transform;
		
	}

	// Update is called once per frame
	void Update () {
		
		newPosition = forrestKidTransform.position;
		newPosition.x = 4.5f;
		newPosition.y += this.offsetY;
		newPosition.z += this.offsetZ;
		myTransform.position = newPosition;
		
	}
}
