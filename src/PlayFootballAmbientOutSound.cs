using UnityEngine;

/// <summary>
/// Plays the sounds that make crowd talk while forrest is in Baltimore scenery.
/// </summary>
public class PlayFootballAmbientOutSound : MonoBehaviour {
	private void OnTriggerEnter () {
		// Plays the outgoing crowd sound on entry.
		SceneAssembler.GetInstance().GetSoundManagerScript().PlayFootballAmbientOutSound();
	}
}
