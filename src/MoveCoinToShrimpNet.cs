/*
 * Moves a coin toward a target with increasing speed each physics step. Coin enables it and calls
 * Init, which targets the coins target. SetTargetTransformToForrest retargets it to Forrest. A
 * reset disables it and puts the coin back at its initialPosition.
 */
using UnityEngine;

public class MoveCoinToShrimpNet : MonoBehaviour, IReset
{
	private Rigidbody myRigidbody;
	private Transform targetTransform;
	private float speed = 1.4f;
	private float step = 0.25f;
	private Vector3 offset = new Vector3 (0, 0, 0.5f);

	void Start ()
	{
		myRigidbody = rigidbody;
		if (myRigidbody == null) {
			Debug.LogError (name + " - MoveCoinToShrimpNet component: myRigidbody is null.");
			enabled = false;
		}
	}

	public void Init ()
	{
		targetTransform = SceneAssembler.GetInstance ().GetCoinsTarget ();
		if (targetTransform == null) {
			Debug.LogError (name + " - MoveCoinToShrimpNet component: targetTransform is null.");
			enabled = false;
		}
		// Speed and acceleration are restarted here, so each new flight starts slow.
		speed = 1.4f; // Set the initial speed
		step = 0.25f; // Set the  acceleration increment.
	}
	
	public void SetTargetTransformToForrest ()
	{
		targetTransform = SceneAssembler.GetInstance ().GetForrestTransform ();
	}
	
	void FixedUpdate ()
	{
		if (myRigidbody != null && targetTransform != null) {
			// The target point is 0.5 ahead on z. Speed grows 1.4, 1.65, 1.925, and so on, as step
			// also grows by 0.025 each physics step.
			myRigidbody.MovePosition (Vector3.MoveTowards (myRigidbody.position, targetTransform.position + offset, speed * Time.deltaTime));
			speed += step; // Speed up a bit.
			step += 0.025f; // Add to the number used to increment the speed (adding more speed faster).
		}
	}
	
	public void ForrestHide ()
	{}
	
	public void ForrestReset ()
	{
		enabled = false;
		
		// Requires a Coin on the same object, because its initialPosition is the reset point.
		rigidbody.position = GetComponent<Coin> ().initialPosition;
	}
}
