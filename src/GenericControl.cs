/*
 * Queues incoming touches and, on each OnUpdate, tries the oldest one before running the
 * subclass's per-frame actions. A touch is removed only once CanExecute accepts it, so a refused
 * touch holds back every later one.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GenericControl : InputGameObject , IPlayerControl {

	public int NUMBER_OF_TRACKS = 3;


	/// <summary>
	/// First-in first-out list of touches not yet accepted; filled by Touch and drained at most one
	/// per frame.
	/// </summary>
	List<TouchInput> touchList = new List<TouchInput> ();




	public void OnUpdate(){
		// Touch handling runs first so an accepted touch's flags already shape this frame's
		// actions.
		ExecuteNextTouch();
		ExecuteActions();
	}
	public override void Touch(TouchInput _touchInput){
		touchList.Add (_touchInput);
	}


	public abstract void ExecuteActions ();
	//--------------------------------------------------------------------
	//					Extra for execute ortogonal
	//--------------------------------------------------------------------
	public void ExecuteNextTouch () {
		
		if (touchList.Count > 0) {
						TouchInput touch = touchList [0];
						if (CanExecute (touch)) {
								InitTouchAction (touch);
								// Removed whether or not InitTouchAction reports it performed
								// anything.
								touchList.RemoveAt (0);
						}
				}
	}



	/// <summary>
	/// A type that matches no case returns false, so such a touch never leaves the head of the
	/// queue.
	/// </summary>
	public virtual bool CanExecute (TouchInput _touchInput)
	{
		bool canExecute = false;

		switch (_touchInput.EventType) {
		case TouchInput.TYPE.RIGHT:
			canExecute = CanRight ();
			break;
		case TouchInput.TYPE.LEFT:
			canExecute = CanLeft ();
			break;
		case TouchInput.TYPE.UP:
			canExecute = CanUp ();
			break;
		case TouchInput.TYPE.DOWN:
			canExecute = CanDown ();
			break;
		case TouchInput.TYPE.TAP:
			canExecute = CanTap ();
			break;
		case TouchInput.TYPE.UNKOWN:
			canExecute = CanUnkown ();
			break;
		}

		return canExecute;
	}

	//--------------------------------------------------------------------
	//					Abstract for extend implementation
	//--------------------------------------------------------------------
	public abstract bool CanRight ();
	public abstract bool CanLeft ();
	public abstract bool CanUp ();
	public abstract bool CanDown ();		
	public abstract bool CanTap ();
	public abstract bool CanUnkown ();

	public abstract bool InitTouchAction (TouchInput touch);

	public abstract void SetFutureVz (float futureVz);
	public abstract float GetVz ();




	public Transform GetTransform(){
		return this.transform;
	}

	 


}
