/*
 * When a trigger enters the cone, it plays one of six clips, gets pushed and spun by a force
 * scaled by vZ, and counts as a kick, either toward a map target or toward achievements. The
 * collider then goes off for a second. The cone returns to its stored pose on each enable.
 */
using UnityEngine;

public class TrafficCone : MonoBehaviour {
	private Rigidbody myRigidbody;
	private Collider myCollider;
	private Vector3 initialPosition;
	private Quaternion initialRotation;
	/// <summary>
	/// The x component is negated in place, so a flipped sign carries over to later kicks.
	/// </summary>
	private Vector3 force = new Vector3(20f, 70f, 160f);

	void Awake () {
		initialPosition = transform.position;
		initialRotation = transform.rotation;
		myRigidbody = rigidbody;
		if ( myRigidbody == null ) {
			Debug.Log (this.name + "myRigidbody is null.");
			enabled = false;
		}
		
		myCollider = collider;
		if( myCollider == null ) {
			Debug.Log (this.name + "myCollider is null.");
			enabled = false;
		}
	}
	
	void Start() {
		// Rereads the pose from the rigidbody, replacing the transform values taken in Awake.
		initialPosition = myRigidbody.position;
		initialRotation = myRigidbody.rotation;
	}
	
	void OnTriggerEnter () {
		// The integer Random.Range excludes 7, so the result is 1 to 6 and one case always
		// matches.
		switch (Random.Range(1,7)) {
			case 1:
				SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().trafficCone1Clip);
				break;
			case 2:
				SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().trafficCone2Clip);
				break;
			case 3:
				SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().trafficCone3Clip);
				break;
			case 4:
				SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().trafficCone4Clip);
				break;
			case 5:
				SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().trafficCone5Clip);
				break;
			case 6:
				SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().trafficCone6Clip);
				break;
		}
		
		// Gives 0 or 1, so there is a one in two chance of flipping sideways direction.
		if(Random.Range(0,2) == 1) {
			force.x *= -1;	
		}
		
		// The same vector is used as both force and torque; with vZ 2 it becomes (40, 140, 320),
		// or (-40, 140, 320) once flipped.
		Vector3 tempForce = force * SceneAssembler.GetInstance().GetForrestControlScript().vZ;
		myRigidbody.AddForce(tempForce);
		myRigidbody.AddTorque(tempForce);
		if(MapLevelManager.Instance.modeMap) {
			MapLevelManager.Instance.TargetCounterKickCone(1);
		}
		else {
			AchievementProgressManager.GetInstance().ActionKickCones();	
		}
		// Switching the collider off for one second stops a single contact from counting as
		// several kicks.
		myCollider.enabled = false;
		Invoke("EnableCollider",1);
	}
	
	void EnableCollider() {
		myCollider.enabled = true;
	}
	
	void OnEnable () {
		// On the first enable, OnEnable runs before Start and restores the Awake values; later
		// enables restore the pose read in Start.
		myRigidbody.position = initialPosition;
		myRigidbody.rotation = initialRotation;
	}
}
