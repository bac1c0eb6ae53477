/*
 * Decides whether an obstacle's trigger stays live and reports when the runner clears the
 * obstacle. On enable in map mode, the trigger stays on only if it fits the pedestal's level type
 * and the obstacle type found under the same root; otherwise it switches itself off. Entering a
 * trigger not flagged dontTouch counts a pass-under or slide. Leaving a dontTouch trigger while
 * jumping or falling counts a jump, unless Touched was called first. Each count sets counted,
 * which ResetTrigger clears one second later, so one crossing counts once.
 */
using UnityEngine;

public class ActionTrigger : MonoBehaviour {

	public bool passUnder;
	public bool dontTouch;
	public bool policeCar;
	public bool jughead;
	public bool referee;
	public bool car;
	public bool tree;
	public bool blueTackling;
	public bool tank;
	public bool redTackling;
	public bool vietnamFence;
	public bool blueCar;

	private bool counted;
	private bool touched;
	private ForrestControl forrestControl;

	/// <summary>
	/// This method only ever deactivates. Level types not listed in the switch leave active false,
	/// so such triggers are switched off in map mode. Example: under JUMP_FENCES with passUnder
	/// false, a Fence obstacle stays on but a Car obstacle turns off.
	/// </summary>
	protected virtual void OnEnable() {
		bool active = false;
		forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
		if(MapLevelManager.Instance.modeMap){
			// The search starts from the root, so a CollisionOptions on any child of the whole
			// obstacle hierarchy is used.
			CollisionOptions collisionOptions = transform.root.GetComponentInChildren<CollisionOptions>();
			switch(MapLevelManager.Instance.pedestal.levelType){
				case Pedestal.LevelType.JUMP_VEHICLES:
					if(collisionOptions.obstacleType == CollisionOptions.ObstacleType.Car || 
					   collisionOptions.obstacleType == CollisionOptions.ObstacleType.Tank ||
					   collisionOptions.obstacleType == CollisionOptions.ObstacleType.VietnamVehicle){
						active = true;
					}
					break;
				case Pedestal.LevelType.JUMP_FENCES:
					if(!passUnder){
						if(collisionOptions.obstacleType == CollisionOptions.ObstacleType.Fence || 
						   collisionOptions.obstacleType == CollisionOptions.ObstacleType.VietnamFence){
							active = true;
						}
					}
					break;
				case Pedestal.LevelType.JUMP_OBJECTS:
					if(!passUnder){
						active = true;
					}
					break;
				case Pedestal.LevelType.PASS_UNDER_FENCE:
					if(passUnder){
						if(collisionOptions.obstacleType == CollisionOptions.ObstacleType.Fence || 
						   collisionOptions.obstacleType == CollisionOptions.ObstacleType.VietnamFence){
							active = true;
						}
					}
					break;
				case Pedestal.LevelType.PASS_UNDER_TREES:
					if(passUnder){
						if(collisionOptions.obstacleType == CollisionOptions.ObstacleType.Tree){
							active = true;
						}
					}
					break;
				case Pedestal.LevelType.JUMP_POLICE_CARS:
					if(policeCar){
						active = true;
					}
					break;
				case Pedestal.LevelType.JUMP_FOOTBALL_PLAYERS:
					if(jughead){
						active = true;
					}
					break;
				case Pedestal.LevelType.JUMP_REFEREES:
					if(referee){
						active = true;
					}
					break;
			}
		}else{
			active = true;
		}
		if(!active){
			this.gameObject.SetActive(active);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(MapLevelManager.Instance.modeMap) {
			// In map mode, passUnder picks which target counter grows. The Invoke re-arms the
			// trigger after one second.
			if(!dontTouch && !counted) {
				if(passUnder) {
					MapLevelManager.Instance.TargetCounterPassUnderFence(1);
				}else{
					MapLevelManager.Instance.TargetCounterJumpObject(1);
				}
				counted = true;
				Invoke("ResetTrigger",1);
			}
		}else{
			if(!counted && !dontTouch) {
				counted = true;
				// Every counted entry adds to the general obstacle tally, and then to at most one
				// specific category below.
				AchievementProgressManager.GetInstance().ActionSlideUnderObstacles();
				if(tree) {
					AchievementProgressManager.GetInstance().ActionSlideUnderTrees();
				}else if(referee) {
					AchievementProgressManager.GetInstance().ActionSlideUnderReferees();
				}else if(redTackling) {
					// isRolling at the moment of entry picks the roll achievement instead of the
					// slide one.
					if(!forrestControl.isRolling){
						AchievementProgressManager.GetInstance().ActionSlideUnderRedTacklings();
					}else{
						AchievementProgressManager.GetInstance().ActionRollUnderRedTacklings(); 
					}
				}else {
					AchievementProgressManager.GetInstance().ActionSlideUnderFence();
					if(vietnamFence){
						if(!forrestControl.isRolling){
							AchievementProgressManager.GetInstance().ActionSlideUnderVietnamFence();
						}else{
							AchievementProgressManager.GetInstance().ActionRollUnderVietnamFence(); 
						}
					}				
				}
				Invoke("ResetTrigger",1);
			}
		}
	}

	void OnTriggerExit(Collider other) {
		// touched is never cleared in this class, so once Touched is called this trigger stops
		// counting jumps.
		if (!counted && dontTouch && !touched) {
			// Only an exit while jumping or falling counts; leaving the trigger otherwise changes
			// nothing.
			if ((forrestControl.isJumping || forrestControl.isFalling)) {
				counted = true;
				if (MapLevelManager.Instance.modeMap) {
					MapLevelManager.Instance.TargetCounterJumpObject (1);
				} else {
					if (car) {
						AchievementProgressManager.GetInstance ().ActionJumpCars ();
						// policeCar and blueCar are checked independently inside the car branch,
						// so one car can count for both.
						if (policeCar) {
							AchievementProgressManager.GetInstance ().ActionJumpPoliceCars ();
						}if (blueCar) {
							AchievementProgressManager.GetInstance ().ActionJumpBlueCars ();
						}
					} else if (jughead) {
						AchievementProgressManager.GetInstance ().ActionJumpFootballPlayers ();
					} else if (blueTackling) {
						AchievementProgressManager.GetInstance ().ActionJumpFootballBlueTackling ();
					}
				}
				Invoke ("ResetTrigger", 1);
			}
		}
	}

	/// <summary>
	/// Marks the obstacle as touched so that OnTriggerExit no longer counts a jump over it.
	/// </summary>
	public void Touched() {
		touched = true;
	}

	/// <summary>
	/// Re-arms counting; it is scheduled by Invoke one second after each count.
	/// </summary>
	public void ResetTrigger() {
		counted = false;
	}
}
