/*
 * Eases Time.timeScale toward a target with a coroutine built on Mathf.SmoothDamp. Each start
 * method stops the running easing, sets the target and smoothing time, and restarts it only when
 * the object is active. OnDisable puts the scale back to 1.
 */
using System.Collections;
using UnityEngine;

public class SlowTimeDownManager : MonoBehaviour {

	/// <summary>
	/// SmoothDamp's velocity persists between runs; the start methods do not reset it.
	/// </summary>
	private float velocity = 0.0F;
	private float timeScaleTarget = 0.05f;
	private float speedSmooth = 0.3f;

	public void StartSlowDown(float timeScaleTarget,float speedSmooth) {
		StopCoroutine("ChangeTimeScaleSmoothed");
		this.timeScaleTarget = timeScaleTarget;
		this.speedSmooth = speedSmooth;
		if(gameObject.activeSelf){
			StartCoroutine("ChangeTimeScaleSmoothed");
		}
	}

	public void StartSpeedUp(float speedSmooth) {
		StopCoroutine("ChangeTimeScaleSmoothed");
		// Speed-up always starts from a near stop, whatever the current scale, and rises toward 1.
		Time.timeScale =0.01f;
		timeScaleTarget = 1;
		this.speedSmooth = speedSmooth;
		if(gameObject.activeSelf){
			StartCoroutine("ChangeTimeScaleSmoothed");
		}
	}

	public void RestoreOriginalSpeed() {
		StopCoroutine("ChangeTimeScaleSmoothed");
		// SmoothDamp steps with Time.deltaTime, which is 0 while timeScale is 0, so without this
		// nudge the scale would never move.
		if(Time.timeScale == 0) {
			Time.timeScale = 0.01f;
		}
		timeScaleTarget = 1;
		speedSmooth = 0.01f;
		if(gameObject.activeSelf){
			StartCoroutine("ChangeTimeScaleSmoothed");
		}
	}

	IEnumerator ChangeTimeScaleSmoothed() {
		float previousVelocity = 0;
		while (true){
			float timeScale = Mathf.SmoothDamp(Time.timeScale, timeScaleTarget, ref velocity, speedSmooth);
			// A NaN velocity falls back to the previous frame's value so that later frames can
			// still converge.
			if(float.IsNaN(velocity)){
				Debug.Log("2. velocity "+velocity+" timeScale "+timeScale);
				velocity = previousVelocity;
			}
			// Out-of-range results are replaced: above 2 becomes 1, and below 0 or NaN becomes the
			// target.
			if(timeScale > 2){
				Debug.LogError("ChangeTimeScaleSmoothed greater than 100 timeScale "+timeScale);
				timeScale = 1;
			}else if(timeScale < 0){
				Debug.LogError("ChangeTimeScaleSmoothed less than 0 timeScale "+timeScale);
				timeScale = timeScaleTarget;
			}else if(float.IsNaN(timeScale)){
				timeScale = timeScaleTarget;
			}
			Time.timeScale = timeScale;
			// Within 0.1 of the target the scale snaps to it and the coroutine ends. For example,
			// easing toward 1 stops once the scale passes 0.9.
			if(Mathf.Abs(Time.timeScale - timeScaleTarget)< 0.1f) {
				Time.timeScale = timeScaleTarget;
				break;
			}
			previousVelocity = velocity;
			yield return null;
		}
	}

	void OnDisable() {
		Time.timeScale = 1;
	}
}
