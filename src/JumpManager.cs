/*
 * Computes vertical motion for one jump: the first GetVY or GetY call after construction or
 * StopJump records the start height and resets the jump timer, and each later call advances that
 * timer by deltaTime.
 */
using UnityEngine;

public class JumpManager : MonoBehaviour {

	public float gravity = 1.0f;	

	public float initVY = 5.0f;
	public float initY;
	float actualY;

	public float maxHeightDifference = 3.0f;
	float maxHeight;

	float actualVY;

	float actualJumpTimeAccum = 0;


	bool jumpPreparedForStart = false;



	public JumpManager(float gravity, float initVY, float maxHeightDifference){
		actualVY = initVY;
		jumpPreparedForStart = true;

		this.gravity = gravity;
		this.initVY = initVY;
		this.maxHeightDifference = maxHeightDifference;

	}

	public float GetVY(float yPosition){


		if (jumpPreparedForStart) {
			jumpPreparedForStart = false;
			actualVY = initVY;
			initY = yPosition;
			actualJumpTimeAccum = 0;

			maxHeight = initY + maxHeightDifference;



		}

		actualJumpTimeAccum += Time.deltaTime;
		// Velocity is linear in elapsed time; with initVY 1 and gravity -0.9, one second in gives
		// 0.1.
		actualVY = initVY + (gravity * actualJumpTimeAccum);

		//Check for actualY> maxHeight where actualVy must to be 0 and y = maxHeigh
		actualY = yPosition + actualVY * Time.deltaTime;

		// The cap compares y plus actualVY, scaled by deltaTime, with maxHeight; past it the
		// returned velocity is 0.
		if (actualY > maxHeight) {
			actualY = maxHeight;
			actualVY = 0;
		}

		return actualVY;

	}




	public float GetY(float yPosition){

		if (jumpPreparedForStart) {
			jumpPreparedForStart = false;
			actualVY = initVY;
			initY = yPosition;
			actualJumpTimeAccum = 0;

			maxHeight = initY + maxHeightDifference;



		}

		actualJumpTimeAccum += Time.deltaTime;
		// Closed-form height; with the same numbers one second in gives initY + 0.55, clamped at
		// maxHeight. Both getters share the timer, so calling both in one frame advances it twice.
		actualY = initY + (initVY * actualJumpTimeAccum) + (0.5f * gravity * actualJumpTimeAccum * actualJumpTimeAccum);

		if(actualY > maxHeight)
			actualY=maxHeight;

		return actualY;
	}


	/// <summary>
	/// Re-arms the manager so the next getter call starts a new jump from the height passed in.
	/// </summary>
	public void StopJump(){
		jumpPreparedForStart= true;
	}

	public bool IsPreparedForStart()
	{
		return jumpPreparedForStart;
	}
}
