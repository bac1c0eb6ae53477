/*
 * Moves the instantiated set in two legs keyed to the ForrestControl transform's Z.
 * InitInstantated picks the set's Rigidbody, or its Transform if it has none. OnBecameVisible
 * applies the start offset through OnInit and enters the move state. FixedUpdate then slides the
 * set from that offset back to this object's position as the ForrestControl Z nears a pass point.
 * Crossing that point calls OnPass, which sets up a second leg of equal length toward
 * moveEndPositionOffset, and the state then stops. When the set implements IForrestSetMove, the
 * OnInit, OnPass and OnEnd calls are forwarded to it.
 */
using UnityEngine;

public class ForrestSetFilterMove : ForrestSetFilter, IForrestSetMove 
{
	private const int STATE_NO_VISIBLE = 0;
	private const int STATE_MOVE = 1;
	private const int STATE_PASSED = 2;
	private const int STATE_STOPPED = 3;

	public const float DISTANCE_OFFSET_TO_MOVE = 0.4f;

	private int state;

	public Vector3 moveInitPositionOffset;
	/// <summary>
	/// Added to this object's Z to give the ForrestControl Z at which the first leg ends and OnPass
	/// fires.
	/// </summary>
	public float movePassPositionCharacterOffSetZ;
	public Vector3 moveEndPositionOffset;

	private IForrestSetMove mMoveSet;
	protected Transform mTransformMovePosition;
	private Rigidbody mRigidBodySetMovePosition;

	/// <summary>
	/// ForrestControl Z at the start and end of the current leg; initDiferenceForrestPosition is
	/// their gap, the leg length used for the progress fraction.
	/// </summary>
	private float initForrestPositionZ;
	private float endForrestPositionZ;

	private float initDiferenceForrestPosition;

	protected bool moving = true;

	private Vector3 vector3Zero = Vector3.zero;

	private float differenceDistanceToStart = 0.5f;

	private ForrestControl forrestControl;
    private Transform mForrestControlTransform;

	public override void OnBecameVisible()
	{
		if(filter){
			// Starting only from STATE_NO_VISIBLE means repeated visibility events never reapply
			// the start offset.
			if(state == STATE_NO_VISIBLE){
				OnInit();

				ChangeState(STATE_MOVE);
			}
		}else{
			base.OnBecameVisible();
		}
	}

	public override void Respawn()
	{
		base.Respawn();

		if(filter){
			// Remembers whether the set had started, so after the reset to STATE_NO_VISIBLE it is
			// restarted at once and OnInit reapplies the start offset.
			bool repeat = state != STATE_NO_VISIBLE;

			ChangeState(STATE_NO_VISIBLE);

			if(repeat){
				OnBecameVisible();
			}
		}
		else if(forrestSetFilterParent != null)
		{
			forrestSetFilterParent.Respawn();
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
					Debug.LogWarning("There is no Rigid Body in "+gameObject.name);
				}
			}
		}
	}

	void FixedUpdate()
	{
		if(state == STATE_MOVE){
		    // ForrestControl may not have been found when OnInit ran, so the leg bounds are
		    // computed here on the first frame it is available.
		    if(forrestControl == null){
		        forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
		        if(forrestControl != null){
		            mForrestControlTransform = forrestControl.transform;
		            initForrestPositionZ = CalculateInitForrestZPosition();
		            endForrestPositionZ = transform.position.z + movePassPositionCharacterOffSetZ;
		            initDiferenceForrestPosition = endForrestPositionZ - initForrestPositionZ;
		        }
		    }

		    if(forrestControl != null)
			{
                bool reachedPointEnd = CalculateActualPosition(moveInitPositionOffset, vector3Zero);
				
                if (reachedPointEnd)
				{
                    // OnPass runs before the state change and replaces the leg bounds, so the
                    // PASSED branch starts a fresh leg from the current ForrestControl Z.
                    OnPass(0);
					ChangeState(STATE_PASSED);
				}
			}
		}
		else if(state == STATE_PASSED)
		{
			if(forrestControl != null)
			{
				bool destinationIsPosition = CalculateActualPosition(vector3Zero, moveEndPositionOffset);
				if(destinationIsPosition){
					ChangeState(STATE_STOPPED);
				}
			}
		}
	}

	//Retorna true si se ha llegado al destino
	public bool CalculateActualPosition(Vector3 _initPositionOffset, Vector3 _endPositionOffset)
	{
		bool destinationIsPosition = false;

		if(mRigidBodySetMovePosition != null || mTransformMovePosition != null){

			float forrestPositionZ = mForrestControlTransform.position.z;
			
			float distanceEndPointOffsetMove = endForrestPositionZ - forrestPositionZ;
			
			// The leg ends once the ForrestControl Z reaches endForrestPositionZ; a zero or
			// negative distance returns true without moving.
			if(distanceEndPointOffsetMove > 0){
				
				if(!_initPositionOffset.Equals(vector3Zero) || !_endPositionOffset.Equals(vector3Zero)){

                    // Skips the move until the ForrestControl Z is more than
                    // differenceDistanceToStart past the leg start, and avoids dividing by a zero
                    // leg length.
                    if (Mathf.Abs(initDiferenceForrestPosition - distanceEndPointOffsetMove) > differenceDistanceToStart && initDiferenceForrestPosition != 0)
					{
					    // Progress through the leg: with a leg length of 10 and 4 left, percentage
					    // is 1 - 4/10 = 0.6.
					    float percentage = 1 - (distanceEndPointOffsetMove / initDiferenceForrestPosition);
					    
						Vector3 myPosition = transform.position;
						// Both ends are relative to this object's current position, so an initial
						// offset of (0,0,5) at percentage 0.6 targets position + (0,0,2).
						Vector3 finalPosition = MoveTo(_initPositionOffset + transform.position, _endPositionOffset + myPosition, percentage);
					
						if(DistanceOffsetLetYouMove(forrestPositionZ)){
							
							if(mRigidBodySetMovePosition != null){
								mRigidBodySetMovePosition.MovePosition(finalPosition);
							}else{
								if(!filter){
									Debug.Log("NO RIGID BODY!! "+gameObject.name);
								}
								mTransformMovePosition.position = finalPosition;
							}
						}
					}
					moving = true;
				}else{
					moving = false;
				}
			}
			else{
				//Destino final
				destinationIsPosition = true;
			}
		}
		return destinationIsPosition;
	}

	/// <summary>
	/// True when the ForrestControl Z is more than 0.4 from this object's Z; at 9.7 against 10 the
	/// gap is 0.3 and the move is skipped.
	/// </summary>
	public bool DistanceOffsetLetYouMove(float forrestPositionZ)
	{
		float absolutDistance = Mathf.Abs(forrestPositionZ - transform.position.z);
		return (absolutDistance-DISTANCE_OFFSET_TO_MOVE) > 0;
	}

	private Vector3 MoveTo(Vector3 initPosition, Vector3 endPosition, float percentage)
	{
		Vector3 diff = endPosition - initPosition;
		diff *= percentage;
			
		return initPosition + diff;
	}

	public virtual void OnInit()
	{
		if(filter){
			// The start offset is applied once by shifting the set, either through the Rigidbody
			// position or with Translate in the set's local axes.
			if(mRigidBodySetMovePosition != null){
				mRigidBodySetMovePosition.position = mRigidBodySetMovePosition.position + moveInitPositionOffset;
			}else if(mTransformMovePosition != null){
				mTransformMovePosition.Translate(moveInitPositionOffset);
			}
		}

		if(mMoveSet != null){
			mMoveSet.OnInit();
		}

		if(filter){
            forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
            if (forrestControl != null) {
                mForrestControlTransform = forrestControl.transform;

                initForrestPositionZ = CalculateInitForrestZPosition();

                endForrestPositionZ = transform.position.z + movePassPositionCharacterOffSetZ;

                initDiferenceForrestPosition = endForrestPositionZ - initForrestPositionZ;
            }
		}
	}

	public virtual void OnPass(int index)
	{
		if(mMoveSet != null){
			mMoveSet.OnPass(index);
		}

		if(filter){
			// The second leg starts at the current ForrestControl Z and is as long as the distance
			// covered since the first leg's start: from 40, at 55 it ends at 70.
			float forrestPositionZ = forrestControl.transform.position.z;

			float differenceForrest = forrestPositionZ - initForrestPositionZ;

			initForrestPositionZ = forrestPositionZ;

			if(differenceForrest < 0){
				differenceForrest *= -1;
			}

			endForrestPositionZ = forrestPositionZ + differenceForrest;

			initDiferenceForrestPosition = endForrestPositionZ - initForrestPositionZ;
		}
	}

	public virtual void OnEnd()
	{
		if(mMoveSet != null){
			mMoveSet.OnEnd();
		}
	}

	/// <summary>
	/// First leg start: the current ForrestControl Z when this object is more than
	/// |moveInitPositionOffset.z| ahead, otherwise that far behind this object. With this object at
	/// 50 and offset Z 10, ForrestControl at 20 gives 20 and at 45 gives 40.
	/// </summary>
	public float CalculateInitForrestZPosition()
	{
		float perpetualPositionDifference = Mathf.Abs(moveInitPositionOffset.z);

		float myPositionZ = transform.position.z;
		float forrestPositionZ = mForrestControlTransform.position.z;
		float globalPositionDifference = myPositionZ - forrestPositionZ;

		float final = globalPositionDifference > perpetualPositionDifference ? forrestPositionZ : myPositionZ - perpetualPositionDifference;

		return final;
	}

	public void ChangeState(int _state)
	{
		state = _state;
	}

	public Vector3 GetPositionCenter(){
		return transform.position+Vector3.forward*maxZExtension+Vector3.up*maxHeight;
	}

	public bool IsMoving()
	{
		return moving;
	}
}
