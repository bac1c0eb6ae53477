/*
 * Holds per-object counters and an in-use flag. The carnival generator's pool sets itInUse when it
 * hands a set out, and it skips sets whose flag is still true.
 */
using UnityEngine;

public class ForrestKarma : MonoBehaviour {
	public int karma;
	private int usageKarma;

	public bool itInUse;
	
	public int IncreaseKarma(int _increaseValue) {
		karma += _increaseValue;
		return karma;
	}
	
	public int Karma {
		get {
			return karma;
		}
		set {
			karma = value;
		}
	}
	
	public bool ItInUse {
		get {
			return itInUse;
		}
		set {
			itInUse = value;
		}
	}
	
	public int IncreaseUsageKarma(int _increaseValue) {
		usageKarma += _increaseValue;
		return usageKarma;
	}
	
	public int UsageKarma {
		get {
			return usageKarma;
		}
		set {
			usageKarma = value;
		}
	}
}
