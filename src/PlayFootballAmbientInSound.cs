using UnityEngine;

/// <summary>
/// Plays the sounds that make crowd talk while forrest is in Baltimore scenery.
/// </summary>
public class PlayFootballAmbientInSound : MonoBehaviour {
	private void OnTriggerEnter () {
		// Plays the crowd sound on entry.
		SceneAssembler.GetInstance().GetSoundManagerScript().PlayFootballAmbientInSound();
	}
}
