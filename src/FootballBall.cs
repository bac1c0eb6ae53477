/*
 * Reacts to something entering the ball's trigger. It plays one of six ball sounds at random,
 * pushes and spins the rigidbody with a force scaled by the runner's vZ, counts the kick for
 * achievements and map targets, and ignores triggers for one second. Disabling the ball puts it
 * back at its start pose, and enabling it clears leftover velocity.
 */
using UnityEngine;

public class FootballBall : MonoBehaviour 
{
	private Rigidbody myRigidbody;
	private Collider myCollider;
	private Vector3 force = new Vector3(20f,70f,160f);
	private Vector3 initialPosition;
	private Quaternion initialRotation;
	
	private void Awake() 
	{
		myRigidbody = rigidbody;
		if (myRigidbody == null)
		{
			Debug.Log(name + " myRigidbody is null.");
			enabled = false;
			return;
		}
		
		myCollider = collider;
		if (myCollider ==  null)
		{
			Debug.Log(name + " myCollider is null.");
			enabled = false;
			return;
		}
	}
	
	private void Start()
	{
		initialPosition = transform.position;
		initialRotation = transform.rotation;
		// Only the sideways x component is randomised, once per instance; y and z stay at 70 and
		// 160.
		force.x = Random.Range(-20f,20f);
	}

	private void OnTriggerEnter()
	{
		// The upper bound is exclusive, so randomId runs from 1 to 6 and every case can be hit.
		int randomId = Random.Range(1,7);
		switch(randomId)
		{
			case 1: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().footballBall1); break;
			case 2: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().footballBall2); break;
			case 3: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().footballBall3); break;
			case 4: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().footballBall4); break;
			case 5: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().footballBall5); break;
			case 6: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().footballBall6); break;
		}
		
		Vector3 newForce = force * SceneAssembler.GetInstance().GetForrestControlScript().vZ;
		myRigidbody.AddForce(newForce);
		myRigidbody.AddTorque(newForce);
		AchievementProgressManager.GetInstance().AchieveKickTheBalls();
		
		if (MapLevelManager.Instance.modeMap)
		{
			MapLevelManager.Instance.TargetCounterKickBall(1);
		}
		
		// The collider stays off until EnableCollider runs one second later, so the runner cannot
		// set off a second kick during that time.
		myCollider.enabled = false;
		Invoke("EnableCollider",1f);
	}
	
	private void EnableCollider()
	{
		myCollider.enabled = true;
	}
	
	private void OnEnable()
	{
		if (transform.position.y < -10)
		{
			Debug.Log("TEST ");
		}
		myRigidbody.velocity = Vector3.zero;
	}
	
	private void OnDisable()
	{
		transform.position = initialPosition;
		transform.rotation = initialRotation;
		myRigidbody.velocity = Vector3.zero;
	}
}
