/*
 * On trigger entry, crossfades to the current scenery's music unless the carnival costume or
 * carnival helmet is active.
 */
using UnityEngine;

public class ChangeMusicInTransition : MonoBehaviour 
{
    private void OnTriggerEnter()
    {
        if (!CharactersManager.carnivalDressed && !SceneAssembler.GetInstance().GetSetGeneratorManager().carnivalHelmet)
        SceneAssembler.GetInstance().GetSoundManagerScript().StartActualSceneryMusicCrossfade();
    }
}
