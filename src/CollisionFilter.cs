using UnityEngine;

/// <summary>
/// Base of the runner's collision filter: sorts the character controller's hits into landing on
/// road, head-on, side, top and down-side hits. Head-on and down-side reactions are left to the
/// subclass; a side hit bounces the runner by ForrestControl's own two-hit rule.
/// </summary>
public class CollisionFilter : MonoBehaviour
{
	private const byte COLLISSION_CENTER		= 0;
	private const byte COLLISSION_SIDE			= 1;
	private const byte COLLISSION_TOPSIDE		= 2;
	private const byte COLLISSION_DOWNSIDE		= 3;

	/// <summary>
	/// Share of the obstacle's half-width, at each edge, where a flat hit counts as from the side.
	/// </summary>
	private const float SIDE_BAND = 0.20f;

	protected SceneAssembler sceneAssembler;
	protected ForrestControl forrestControl;

	private Collider lastCollisionCollider;
	private float lastCollisionTime;

	protected void Awake () {
		sceneAssembler = SceneAssembler.GetInstance();
		forrestControl = GetComponent<ForrestControl>();
	}

	private void OnControllerColliderHit (ControllerColliderHit _controllerColliderHit) {
		if (!forrestControl.isAlive) {
			return;
		}
		int colliderLayer = _controllerColliderHit.gameObject.layer;
		if (colliderLayer == sceneAssembler.roadLayerIndex) {
			// Landing on road ends a fall; road hits never reach the obstacle tests.
			if (forrestControl.isFalling) {
				forrestControl.StopJumping();
			}
		} else if (colliderLayer == sceneAssembler.obstacleLayerIndex) {
			BasicDetection(_controllerColliderHit);
		}
	}

	/// <summary>
	/// By the rounded normal: flat is head-on or side (side within SIDE_BAND of the obstacle's
	/// x edges), y 1 is down side (the runner on top of it), anything else top side.
	/// </summary>
	protected void BasicDetection (ControllerColliderHit _controllerColliderHit) {
		Collider _collider = _controllerColliderHit.collider;

		// The same obstacle touched again within 0.4 s is one hit.
		if (_collider == lastCollisionCollider && Time.time - lastCollisionTime < .4f) {
			return;
		}
		lastCollisionTime = Time.time;
		lastCollisionCollider = _collider;

		Vector3 rNormal = _controllerColliderHit.normal;
		rNormal = new Vector3(Mathf.Round(rNormal.x), Mathf.Round(rNormal.y), Mathf.Round(rNormal.z));
		byte colType = COLLISSION_TOPSIDE;

		if (rNormal.y == 0) {
			Bounds bounds = _collider.bounds;
			float band = bounds.extents.x * SIDE_BAND;
			float actualX = _controllerColliderHit.point.x;
			if (actualX <= bounds.min.x + band || actualX >= bounds.max.x - band) {
				colType = COLLISSION_SIDE;
			} else {
				colType = COLLISSION_CENTER;
			}
		} else if (rNormal.y == 1) {
			colType = COLLISSION_DOWNSIDE;
		}

		switch (colType) {
			case COLLISSION_CENTER:
				DoCenterAction(_collider);
				break;
			case COLLISSION_SIDE:
				DoSideAction(_collider);
				break;
			case COLLISSION_TOPSIDE:
				if (forrestControl.isJumping || forrestControl.isFalling) {
					forrestControl.StopJumping();
				}
				break;
			case COLLISSION_DOWNSIDE:
				DoDownSideAction(_collider);
				break;
		}
	}

	protected virtual void DoCenterAction (Collider collisionCollider) {
		forrestControl.Die();
	}

	/// <summary>
	/// Mid lane change the runner goes back to the lane it came from; otherwise it only stumbles.
	/// </summary>
	protected virtual void DoSideAction (Collider collisionCollider) {
		if (forrestControl.isChangingTrack) {
			forrestControl.ReturnToPreviousTrack();
		} else {
			forrestControl.LittleTouchAnimation();
		}
	}

	/// <summary>
	/// Standing on top of the obstacle ends a jump or fall.
	/// </summary>
	protected virtual void DoDownSideAction (Collider collisionCollider) {
		if (forrestControl.isJumping || forrestControl.isFalling) {
			forrestControl.StopJumping();
		}
	}
}
