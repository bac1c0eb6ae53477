/*
 * On trigger entry, crossfades to the carnival music unless it is already playing; the sound
 * manager is looked up once and cached in a static shared by every instance.
 */
using UnityEngine;

public class ChangeMusicToClip : MonoBehaviour {
	
	public enum NewMusicClip
	{
		carnival
	}
	public NewMusicClip newMusicClip;
	
	public static SoundManager soundManager;
	
	void OnTriggerEnter() {
		
		if(!soundManager) {
			soundManager = SceneAssembler.GetInstance().GetSoundManagerScript();
		}
		
		switch(newMusicClip) 
		{
			case NewMusicClip.carnival :
				if(!soundManager.GetActualClip().Equals(soundManager.carnivalMusic)) {
							soundManager.StartMusicCrossfade(soundManager.carnivalMusic);
				}
				
			break;
			
		}
		
	}
}
