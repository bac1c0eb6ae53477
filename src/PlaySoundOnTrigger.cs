/*
 * Plays a clip from sounds through this object's own AudioSource when something enters its
 * trigger, but only on every third entry counted across all instances. Awake and Start disable the
 * component when the AudioSource, the collider or the clip list is missing.
 */
using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour {
	public AudioClip[] sounds;
	protected AudioSource myAudio;
	private Collider myCollider;
	/// <summary>
	/// The counter is static, so every instance shares it: entries count 0, 1, 2 and then wrap, and
	/// only an entry seen at 0 plays.
	/// </summary>
	private static int playSoundFrequency = 0;
	
	void Awake () {
		myAudio = audio;
		if ( myAudio == null ) {
			Debug.Log (this.name +" - PlaySoundOnTrigger component: myAudio is null. Is AudioSource component missing?");
			enabled = false;
		}
		myCollider = collider;
		if ( myCollider == null ) {
			Debug.Log (this.name+ " - PlaySoundOnTrigger component: myCollider is null. Is Trigger Collider component missing?");
			enabled = false;
		}
	}
	
	void Start () {
		if ( sounds.Length == 0 ) {
			Debug.Log(this.name + " - PlaySoundOnTrigger component: sounds is empty");
			enabled = false;
		}
	}
	
	protected virtual void OnTriggerEnter (Collider col) {
		if( playSoundFrequency == 0) {
			if ( sounds.Length == 1 ) {
				myAudio.PlayOneShot(sounds[0]);
			}
			else if ( sounds.Length > 1 ) {
				// The integer Random.Range excludes its upper bound, so any index from 0 to
				// Length-1 can be picked.
				myAudio.PlayOneShot(sounds[Random.Range(0,sounds.Length)]);
			}
		}
		playSoundFrequency++;
		if( playSoundFrequency == 3) {
			playSoundFrequency = 0;	
		}
		// Schedules the collider to be switched on again after three seconds.
		Invoke("EnableCollider",3);
	}
	
	void EnableCollider () {
		myCollider.enabled = true;
	}
}
