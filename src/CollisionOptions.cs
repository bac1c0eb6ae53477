using UnityEngine;

/// <summary>
/// On an obstacle's collider: what kind of obstacle it is, for the crash reaction, and which
/// object to hide when the runner smashes it.
/// </summary>
public class CollisionOptions : MonoBehaviour {

	public enum ObstacleType {
		Vehicle,
		Fence,
		Tree,
		Rock,
		Car,
		Tank,
		Referee,
		Tackling,
		Jughead,
		VietnamFence,
		VietnamVehicle,
		AlabamaBoss
	}

	public ObstacleType obstacleType;
	public GameObject root;
	/// <summary>
	/// Animator triggers SpecialAction sets on the obstacle's animator: one when the runner dies
	/// on it, one when the runner knocks it down.
	/// </summary>
	public string forrestDiesTrigger;
	public string forrestWinsTrigger;

	private Animator obstacleAnimator;

	void Awake () {
		if (root == null) {
			root = gameObject;
		}
	}

	public void SpecialAction (bool forrestDies) {
		if (!obstacleAnimator) {
			obstacleAnimator = root.GetComponentInChildren<Animator>();
		}
		string trigger = forrestDies ? forrestDiesTrigger : forrestWinsTrigger;
		if (obstacleAnimator && !string.IsNullOrEmpty(trigger)) {
			obstacleAnimator.SetTrigger(trigger);
		}
	}
}
