/*
 * Lane and jump state machine for touch input: CanExecute decides whether the queued touch may
 * start now, and InitTouchAction applies it by stepping between lanes 1 to LINES or by setting the
 * jump, fast-fall and roll flags. ConcreteMoveControl reads these flags every frame to build
 * motion and clears isChangingLine and isJumping when a move finishes.
 */
using UnityEngine;

public abstract class ConcreteControl : GenericControl
{
	const int LINES = 3;
	/// <summary>
	/// Lanes are numbered 1 to LINES and play starts in the middle lane, 2.
	/// </summary>
	protected int actualLine = 2;
	protected int previousLine = 2;

	protected bool isJumping = false;
	protected bool isDroping = false;
	protected bool isRolling = false;
	protected bool isFastFall = false;

	protected bool isChangingLine = false;

	protected bool isOnTheFloor = true;


	public override bool CanExecute (TouchInput _touchInput)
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

	public override bool CanRight ()
	{

		bool canIt = true;

		// While a lane change is under way the touch stays queued, so one left or right swipe must
		// finish before the next starts.
		if (isChangingLine) {
			canIt = false;
		}

		return canIt;
	}

	public override bool CanLeft ()
	{

		bool canIt = true;

		if (isChangingLine) {
			canIt = false;
		}

		return canIt;
	}

	public override bool CanUp ()
	{
		bool canIt = true;

		// A jump is allowed only when grounded, not already jumping or dropping, and with
		// no fast fall under way; any other state leaves the touch queued.
		if (isJumping || isDroping || isOnTheFloor == false) {
			canIt = false;
		} else if (isFastFall) {
			canIt = false;
		}
		Debug.Log ("CanUp " + canIt + ", isDroping " + isDroping + ", isOnTheFloor " + isOnTheFloor + ", isFastFall " + isFastFall);

		return canIt;
	}

	public override bool CanDown ()
	{

		bool canIt = true;

		// A further down swipe waits while a fast fall is active.
		if (isFastFall) {
			canIt = false;
		}


		return canIt;
	}

	public override bool CanTap ()
	{
		bool canIt = true;


		return canIt;
	}

	public override bool CanUnkown ()
	{
		bool canIt = true;


		return canIt;
	}

	public override bool InitTouchAction (TouchInput touchInput)
	{
		bool performed = false;

		switch (touchInput.EventType) {
		case TouchInput.TYPE.RIGHT:
			performed = InitRight ();
			break;
		case TouchInput.TYPE.LEFT:
			performed = InitLeft ();
			break;
		case TouchInput.TYPE.UP:
			performed = InitUp ();
			break;
		case TouchInput.TYPE.DOWN:
			performed = InitDown ();
			break;
		case TouchInput.TYPE.TAP:
			performed = InitTap ();
			break;
		case TouchInput.TYPE.UNKOWN:
			performed = InitUnkown ();
			break;
		}

		return performed;
	}

	public virtual bool InitRight ()
	{
		
		// At lane 3 this returns false, yet ExecuteNextTouch still dequeues the touch, so the
		// swipe is dropped; from lane 2 it moves to 3 with previousLine 2.
		if (actualLine < LINES) {
			isChangingLine = true;
			previousLine = actualLine;


			actualLine++;
			return true;
		}

		return false;

	}

	public virtual bool InitLeft ()
	{
		
		if (actualLine > 1) {
			isChangingLine = true;
			previousLine = actualLine;


			actualLine--;
			return true;
		}

		return false;
	}

	public virtual bool InitUp ()
	{
		isJumping = true;
		
		return true;
	}

	public virtual bool InitDown ()
	{
		// Down in the air turns the jump or drop into a fast fall; on the ground it starts a roll;
		// otherwise nothing changes and true is still returned.
		if (isJumping || isDroping) {
			isFastFall = true;
			isJumping = false;
			isDroping = false;
		} else if (isOnTheFloor) {
			isRolling = true;
		}

		return true;
	}

	public virtual bool InitTap ()
	{

		return true;
	}

	public virtual bool InitUnkown ()
	{
		return true;
	}



}
