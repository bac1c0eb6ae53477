/*
 * Sets Time.timeScale when the component is enabled and disabled. It either jumps straight to
 * onEnableTimeValue or onDisableTimeValue, or steps toward them. Stepping repeats through Invoke
 * every timeOffset seconds, and each step moves the scale by velocity*timeOffset.
 */
using UnityEngine;

public class ChangeTimeScale : MonoBehaviour {
	
	public float onEnableTimeValue;
	public bool forceOnDisableTimeValue;
	
	
	public bool forceOnEnableTimeValue = true;
	public float velocity = 0.1f;
	public float timeOffset = 0.1f;
	public float onDisableTimeValue = 1f;
	
	public void OnEnable(){
		if(forceOnEnableTimeValue){
			Time.timeScale = onEnableTimeValue;
		}else{
			Invoke("ReduceValue", timeOffset);
		}
	}
	
	public void OnDisable(){
		if(forceOnDisableTimeValue){
			Time.timeScale = onDisableTimeValue;
		}else{
			// Stepwise raising toward onDisableTimeValue starts after timeOffset, or at once when time is stopped.
			if(Time.timeScale <= 0.0f){
				// Invoke waits in scaled time, so at scale zero it would never fire. One direct
				// step makes the scale positive first.
				IncrementValue();
			}else{
				Invoke("IncrementValue", timeOffset);
			}
		}
	}

	/// <summary>
	/// Re-invokes itself until ChangeTimeScaleActual reports that the target has been reached.
	/// </summary>
	public void ReduceValue(){
		if(ChangeTimeScaleActual(velocity, onEnableTimeValue)){
			Invoke("ReduceValue", timeOffset);
		}
	}
	
	public void IncrementValue(){
		if(ChangeTimeScaleActual(-velocity, onDisableTimeValue)){
			Invoke("IncrementValue", timeOffset);
		}
	}
	
	/// <summary>
	/// Subtracts velocityActual*timeOffset: positive lowers the scale, negative raises it. Returns
	/// true while the target is not yet passed, and otherwise snaps to endValue. For example, scale
	/// 1, velocity 0.1, offset 0.1 and target 0.5 takes 0.01 per step, about 50 steps.
	/// </summary>
	public bool ChangeTimeScaleActual(float velocityActual, float endValue){
		bool mustContinue = false;
		
		Time.timeScale -= velocityActual*timeOffset;

		if(velocityActual > 0.0f && Time.timeScale > endValue){
			Debug.Log("1.- ChangeTimeScaleActual must Continue");
			mustContinue = true;
		}else if(velocityActual < 0.0f && Time.timeScale < endValue){
			Debug.Log("2.- ChangeTimeScaleActual must Continue");
			mustContinue = true;
		}
		
		if(!mustContinue){
			Time.timeScale = endValue;
		}
		
		Debug.Log(mustContinue + " 3.- ChangeTimeScaleActual " + Time.timeScale);
		return mustContinue;
	}
}
