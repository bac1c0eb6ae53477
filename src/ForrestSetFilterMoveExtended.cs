/*
 * Moves the instantiated set through a chain of waypoints keyed to the ForrestControl Z.
 * positionOffsets gives each waypoint's offset from this object, and onMovePassPositionOffset
 * gives the Z offset at which that waypoint is reached. Once visible, the set waits at waypoint 0
 * until the first pass point. It is then interpolated over each segment from index-1 to index, and
 * OnPass fires at every waypoint. Init, pass and end events also go to an IForrestSetMove set and
 * to the assigned actions, with -1 and -2 as the init and end indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForrestSetFilterMoveExtended : ForrestSetFilter 
{
	private const int STATE_NO_VISIBLE = 0;
	private const int STATE_VISIBLE = 4;
	private const int STATE_MOVE = 1;
	private const int STATE_PASSED = 2;
	private const int STATE_STOPPED = 3;

	private const int ACTION_INIT = -1;
	private const int ACTION_END = -2;

	private const float DISTANCE_OFFSET_TO_MOVE = 0.5f;

	//Este booleano marca si la precisión del movimiento es más importante o el rendimiento del frames per second
	//Si es false, el movimiento se actualiza en Update en lugar de en FixedUpdate.
	public bool physicsAccurace = true;

	/// <summary>
	/// Both lists are read at index-1 and index in CalculateActualPosition, so each waypoint needs
	/// an entry in both.
	/// </summary>
	public List<Vector3> positionOffsets;
	public List<float> onMovePassPositionOffset;

	private IForrestSetMove mMoveSet;
	protected Transform mTransformMovePosition;
	private Rigidbody mRigidBodySetMovePosition;

	private int state;

	public ForrestSetFilterAction actionGeneric;
	public ForrestSetFilterAction actionOnInit;
	public List<ForrestSetFilterAction> onPassActions;
	public ForrestSetFilterAction actionOnEnd;

	protected int index;
	
	protected float percentage;

	private Transform mForrestControlTransform;

	public override void OnBecameVisible()
	{
		if(filter){
			if(state == STATE_NO_VISIBLE){
				OnInit();

				ChangeState(STATE_VISIBLE);
			}
		}else{
			base.OnBecameVisible();
		}
	}

	public override void InitInstantated (ForrestSetFilter forrestSetFilter)
	{
		base.InitInstantated(forrestSetFilter);
		
		if(forrestSetFilter != null){
			if(forrestSetFilter is IForrestSetMove){
				mMoveSet = (IForrestSetMove) forrestSetFilter;
			}
			
			mRigidBodySetMovePosition = forrestSetFilter.rigidbody;
			
			if(mRigidBodySetMovePosition == null){
				mTransformMovePosition = forrestSetFilter.transform;
				if(!filter){
					Debug.LogWarning("****There is no Rigid Body in "+name+" *****");
				}
			}

			// Calling OnBecameVisible right after binding means that, with filter set, the init
			// actions and the waypoint 0 offset are applied at once.
			OnBecameVisible();
		}
	}

	/// <summary>
	/// physicsAccurace chooses which loop drives UpdateMovement, so only one of FixedUpdate and
	/// Update does the work.
	/// </summary>
	void FixedUpdate () {

		if(physicsAccurace){
			UpdateMovement();
		}
	}

	void Update () {
		if(!physicsAccurace){
			UpdateMovement();
		}
	}

	private void UpdateMovement()
	{
		if(state == STATE_VISIBLE) {

			// Not an else branch: after the first pass index becomes 1, and the STATE_MOVE check
			// below runs in the same call.
			if(PassTheFirstIndex()){
				OnPass(index);
				ChangeState(STATE_MOVE);
				index++;
			}
		}

		if(state == STATE_MOVE){
			// The index bound stops reads past the list; at most one waypoint is passed per call.
			if(index < onMovePassPositionOffset.Count && CalculateActualPosition())
				{
				OnPass(index);
				index++;

				if(index >= onMovePassPositionOffset.Count){
					ChangeState(STATE_PASSED);
				}
			}
		}
		else if(state == STATE_PASSED)
		{
			if(ForrestSetFilter.mForrestControl != null){
				ChangeState(STATE_STOPPED);
				OnEnd();
			}
		}
	}

	public bool PassTheFirstIndex()
	{
		bool passed = false;
		if(mForrestControlTransform != null)
		{
			float forrestZ = mForrestControlTransform.position.z;
			
			if(onMovePassPositionOffset.Count > index){
				// Pass points are absolute Z values built from this object's Z: at Z 100 with an
				// offset of -20, the pass happens when the ForrestControl Z reaches 80.
				float thisIndexZ = transform.position.z + onMovePassPositionOffset[index];
				
				if(forrestZ >= thisIndexZ){
					passed = true;
				}
			}
		}
		return passed;
	}

	//Retorna true si se ha llegado al destino
	public virtual bool CalculateActualPosition()
	{
		bool destinationIsPosition = false;

		if (positionOffsets != null && positionOffsets.Count > 0)
		{
			Vector3 initPositionOffset = positionOffsets[index - 1];
			Vector3 endPositionOffset = positionOffsets[index];
			float initOffsetZ = onMovePassPositionOffset[index - 1];
			float endOffsetZ = onMovePassPositionOffset[index];
			float differenceOffsetZ = Mathf.Abs(initOffsetZ - endOffsetZ);


			if(mForrestControlTransform != null){
			
				float forrestPositionZ = mForrestControlTransform.position.z;
				
				// Example: this object at Z 100, pass offsets -20 then -5, ForrestControl at 86:
				// the distance is 86 - 80 = 6 over a segment of 15, so percentage is 0.4 and the
				// set sits 40% of the way between the two offsets.
				float distanceEndPointOffsetMove =  forrestPositionZ - (transform.position.z + initOffsetZ);
				percentage = distanceEndPointOffsetMove / differenceOffsetZ;
				

				// Reaching 1 reports the waypoint as reached; the move below still runs in the
				// same call.
				if(percentage >= 1){
					//Destino final
					destinationIsPosition = true;
				}

				Vector3 diff = (endPositionOffset - initPositionOffset) * percentage;
				
				MoveTo(diff+initPositionOffset);
			}
		}

		return destinationIsPosition;
	}

	public void OnInit()
	{
		ForrestControl forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
		if(forrestControl != null){
			mForrestControlTransform = forrestControl.transform;
		}else{
			Debug.LogWarning("ForrestControl is null");
		}

		// Init actions get index -1, which ForrestSetFilterActionC130 handles as its reset case.
		if(actionOnInit != null){
			actionOnInit.Action(ACTION_INIT);
		}

		if(actionGeneric != null){
			actionGeneric.Action(ACTION_INIT);
		}

		if(positionOffsets != null && positionOffsets.Count > index){
			MoveTo(positionOffsets[index]);
		}
	}

	public void OnPass(int index)
	{
		if(mMoveSet != null){
			mMoveSet.OnPass(index);
		}
		
		// onPassActions may be shorter than the waypoint list or may hold nulls; those waypoints
		// skip their own action, but actionGeneric still receives the index.
		if(index < onPassActions.Count){
			ForrestSetFilterAction action = onPassActions[index];
			
			if(action != null){
				action.Action(index);
			}
		}

		if(actionGeneric != null){
			actionGeneric.Action(index);
		}
	}

	public virtual void OnEnd()
	{
		if(mMoveSet != null){
			mMoveSet.OnEnd();
		}

		if(actionOnEnd != null){
			actionOnEnd.Action(ACTION_END);
		}

		if(actionGeneric != null){
			actionGeneric.Action(ACTION_END);
		}
	}

	public override void ForrestReset ()
	{
		base.ForrestReset();
		index = 0;
		state = STATE_NO_VISIBLE;
	}

	public override void Respawn()
	{
		base.Respawn();
		index = 0;
		if(filter){
			bool repeat = state != STATE_NO_VISIBLE;
			
			ChangeState(STATE_NO_VISIBLE);
			
			if(repeat){
				OnBecameVisible();
			}
		}
	}

	public void ChangeState(int _state)
	{
		state = _state;
	}

	public void MoveTo(Vector3 positionOffset)
	{
			
		if(mRigidBodySetMovePosition != null){

			if(DistanceOffsetLetYouMove()){

				mRigidBodySetMovePosition.MovePosition(transform.position + positionOffset);
			}
		}else if(mTransformMovePosition != null) {
			// Translates by the gap between the set's position and this position plus the offset,
			// so the set lands on that target. This at (0,0,100), the set at (2,0,100) and offset
			// (1,0,0) give a move of (-1,0,0).
			Vector3 offset = positionOffset - mTransformMovePosition.position + transform.position;
			mTransformMovePosition.Translate(offset, Space.World);
		}
	}

	public bool DistanceOffsetLetYouMove()
	{
		bool letMove = true;
		ForrestControl forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
		if(forrestControl != null){
			float forrestPositionZ = forrestControl.transform.position.z;
			float absolutDistance = Mathf.Abs(forrestPositionZ - transform.position.z);
			letMove = (absolutDistance-DISTANCE_OFFSET_TO_MOVE) > 0;

			// With physicsAccurace off the distance check never blocks, and with no ForrestControl
			// the move is allowed too.
			if(!letMove && !physicsAccurace){
				letMove = true;
			}
		}
		return letMove;
	}
}
