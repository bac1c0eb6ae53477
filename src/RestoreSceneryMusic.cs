using UnityEngine;

/// <summary>
/// Restaura la música de fondo cuando el personaje pasa una zona donde la musica no se tiene que reproducir
/// o se debe cambiar por algún motivo (carnival hat)
/// </summary>
public class RestoreSceneryMusic : MonoBehaviour {

	void OnTriggerEnter() {
		// While either carnival flag is set the scenery music is not restored, so the carnival
		// track keeps playing.
		if(!CharactersManager.carnivalDressed && !SceneAssembler.GetInstance().GetSetGeneratorManager().carnivalHelmet) {
			SceneAssembler.GetInstance().GetSoundManagerScript().StartActualSceneryMusicCrossfadeNoCheck();
		}
	}
	
}
