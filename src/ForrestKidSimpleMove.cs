/*
 * Moves the tutorial kid forward at speed and carries out swipe actions: a lane change yaws it 30
 * degrees until StopLaneChange sees the target x, while jump and roll fire animator triggers and
 * one-shot sounds.
 */
using System.Collections;
using UnityEngine;

public class ForrestKidSimpleMove : MonoBehaviour {
	
	public float speed = 2f;
	public Animator forrestKidAnimator;
	public AudioClip jump;
	public AudioClip roll;
	
	private Transform myTransform;
	/// <summary>
	/// StopLaneChange straightens the kid once X is at or below 3.5, or at or above 4.5. TurnLeft
	/// and TurnRight set this value.
	/// </summary>
	private float destinationX = 3.5f;
	private AudioSource audioSource;
	
	void Start () {
		myTransform = transform;
	}
	
	void Update () {
		// Moves along the kid's facing, so a yawed kid drifts sideways as well as forward.
		myTransform.Translate(myTransform.TransformDirection(new Vector3(0, 0, speed * Time.deltaTime)), Space.World);
	}
	
	public void TurnLeft() {
		destinationX = 3.5f;
		myTransform.localEulerAngles = new Vector3(0, -30, 0);
		StartCoroutine("StopLaneChange");
	}
	
	public void TurnRight() {
		destinationX = 4.5f;
		myTransform.localEulerAngles = new Vector3(0, 30, 0);
		StartCoroutine("StopLaneChange");
	}
	
	public void Jump() {
		forrestKidAnimator.SetTrigger("Jump");
		GameObject soundEmiter = GameObject.FindWithTag("Sound");
		if(soundEmiter != null){
			// Only Jump looks up the source; Roll reuses what Jump found, so Roll stays silent
			// before a first jump.
			audioSource = soundEmiter.audio;
		}
		if(audioSource != null) {
			audioSource.PlayOneShot(jump);	
		}
	}
	
	public void Roll() {
		forrestKidAnimator.SetTrigger("Roll");
		if(audioSource != null) {
			audioSource.PlayOneShot(roll);	
		}
	}
	
	IEnumerator StopLaneChange() {
		
		// Polls once per frame; turning left from x 4.5 keeps the yaw until x drops to 3.5 or
		// below.
		while(true) {	
			if(destinationX == 3.5f) {
				if(myTransform.position.x <= destinationX) {
					myTransform.localEulerAngles = Vector3.zero;
					break;
				}
			} else if(destinationX == 4.5f) {
				if(myTransform.position.x >= destinationX) {
					myTransform.localEulerAngles = Vector3.zero;
					break;
				}
			}
			
			yield return null;
		}
		
	}
}
