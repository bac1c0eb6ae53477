/*
 * Plays the game's one-shot effects, looping effects, ambience and scenery music across several
 * audio sources. audioFX is static and shared. It is filled from the first instance's own source
 * or lazily from a Resources prefab, so the static PlayOneShot works without an instance. Start
 * caches the inspector volumes of the music, ambient and extra sources as fade targets and
 * schedules a random ambience or announcer clip at a fixed interval. Music changes cross-fade in a
 * coroutine, and the football methods fade the ambient and extra sources, gated by the runner's z
 * position and the inFootball flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioClip changeTrackClip;
	public AudioClip jumpClip;
	public AudioClip rollClip;
	public AudioClip slideClip;
	public AudioClip trafficCone1Clip;
	public AudioClip trafficCone2Clip;
	public AudioClip trafficCone3Clip;
	public AudioClip trafficCone4Clip;
	public AudioClip trafficCone5Clip;
	public AudioClip trafficCone6Clip;
	public AudioClip crashFence;
	public AudioClip crashCar;
	public AudioClip land;
	public AudioClip ambient0;
	public AudioClip ambient1;
	public AudioClip ambient2;
	public AudioClip ambient3;
	public AudioClip sideCrash;
	public AudioClip footballPowerup;
	public AudioClip crashTree;
	public AudioClip fallingRockA;
	public AudioClip fallingRockB;
	public AudioClip fallingRockC;
	public AudioClip powerUpHaveANiceDay;
	public AudioClip powerUpShrimpNet;
	public AudioClip powerUpHangGlider;
	public AudioClip powerupCountdown;
	public AudioClip cortacespedGiro;
	public AudioClip cortacespedIn;
	public AudioClip cortacespedOut;
	public AudioClip cortacespedLoop;
	public AudioClip startBoostIn;
	public AudioClip startBoostLoop;
	public AudioClip startBoostOut;
	public AudioClip refereeChainUp;
	public AudioClip refereeCrash;
	public AudioClip footballBall1;
	public AudioClip footballBall2;
	public AudioClip footballBall3;
	public AudioClip footballBall4;
	public AudioClip footballBall5;
	public AudioClip footballBall6;
	public AudioClip footballTunnelAmbient;
	public AudioClip footballAmbientIn;
	public AudioClip footballAmbientOut;
	public AudioClip footballCrashComment1;
	public AudioClip footballCrashComment2;
	public AudioClip footballCrashComment3;
	public AudioClip footballCrashComment4;
	public AudioClip footballCrashComment5;
	public AudioClip locutor1;
	public AudioClip locutor2;
	public AudioClip locutor3;
	public AudioClip locutor4;
	public AudioClip locutor5;
	public AudioClip locutor6;
	public AudioClip locutor7;
	public AudioClip locutor8;
	public AudioClip locutor9;
	public AudioClip locutor10;
	public AudioClip locutor11;
	public AudioClip locutor12;
	public AudioClip goalAchieved1;
	public AudioClip goalAchieved2;
	public AudioClip goalAchieved3;
	public AudioClip goalAchieved4;
	public AudioClip quantityFill;
	public AudioClip carnivalMusic;
	public AudioClip guiSurpriseBox;
	public AudioClip fruits_match_5;
	/// <summary>
	/// Lookup list for GetAudioClipByName, including the scenery music named in musicNames.
	/// </summary>
	public List<AudioClip> audios;
	public static AudioSource audioFX;
	public AudioSource audioMusic;
	public AudioSource audioFXLooping;
	public AudioSource audioAmbient;
	public AudioSource audioExtra;

	public float timeBetweenAmbienceSounds = 10.0f;
	private float originalMusicVolume;
	private float originalAmbientVolume;
	private float originalExtraVolume;
	private ForrestControl forrestControl;
	private Transform forrestTransform;
	/// <summary>
	/// Music clip names indexed by scenery; valid indices are 0 to 4, and each name must exist in
	/// audios.
	/// </summary>
	private string[] musicNames = new string[] { "Fx_interferences", "Music_Route66_1", "Music_Alabama_1", "Music_football_2","Music_Vietnam_1"};
	private bool crossfadingMusic;
	/// <summary>
	/// Starts far below any scenery number, so the first check always passes. Because it is static,
	/// it outlives this instance, and a new SoundManager skips a crossfade to the scenery already
	/// played.
	/// </summary>
	public static int lastScenery = -1000;
	/// <summary>
	/// True from entering the football area until FootballAmbientOutSound ends; while true, the
	/// timed ambience plays announcer clips instead.
	/// </summary>
	private bool inFootball;
	/// <summary>
	/// The z position the runner must pass before another football sound change is accepted.
	/// </summary>
	private float lastActivationZ;

	void Reset() {
		timeBetweenAmbienceSounds = 10.0f;
	}

	void Awake() {
		// Only the first instance sets the shared source; later instances keep the existing one.
		if(!audioFX){
			audioFX = base.audio;
		}
		if(audioFX == null){
			Debug.LogError(name+" - SoundManager component: audioFX is null");
			// Disabling the component in Awake keeps Start from running, so no volumes are cached
			// and no repeating ambience is scheduled.
			enabled = false;
			return;
		}
		if(audioMusic == null){
			Debug.LogError(name+" - SoundManager component: audioMusic is null");
			enabled = false;
			return;
		}
	}

	void Start() {
		audioAmbient = SceneAssembler.GetInstance().GetAmbientSound();
		// Captured before any fade changes them; the fades treat these values as full volume.
		originalMusicVolume = audioMusic.volume;
		originalAmbientVolume = audioAmbient.volume;
		originalExtraVolume = audioExtra.volume;
		forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
		forrestTransform = SceneAssembler.GetInstance().GetForrestTransform();
		// The first ambience plays one interval after Start, then once every interval.
		InvokeRepeating("PlayAnAmbientSound", timeBetweenAmbienceSounds, timeBetweenAmbienceSounds);
	}

	public void ChangeClip(string changeClipNextName) {
		
	}

	public void Play(string audioName,bool background) {
		AudioClip audio = GetAudioClipByName(audioName);
		if (audio != null){
			Play(audio,background);
		}
	}
	
	public AudioClip GetAudioClipByName(string audioName) {
		bool exists = false;
		AudioClip audio = null;
		// Linear search that returns the first clip with a matching name. On no match it logs an
		// error and returns null.
		foreach (AudioClip a in audios) {
			if(a.name.Equals(audioName)){
				audio = a;
				exists = true;
				break;
			}
		}
		if(!exists){
			Debug.LogError("Audio "+audioName+" was not found");
		}
		return audio;
	}

	public void Play(AudioClip audio,bool background) {
		// background true routes the clip through the music source, so it follows the music volume
		// and fades.
		if(background) {
			if (audioMusic != null) {
				audioMusic.PlayOneShot(audio);
			}
		}else{
			if (audioFX != null) {
				audioFX.PlayOneShot(audio);		
			}
		}		
	}

	public void PlayAnAmbientSound() {
		if(!inFootball){
			// Integer Random.Range excludes the upper bound, so this picks 0 to 3, one of the four
			// ambient clips each tick.
			int nextInt = UnityEngine.Random.Range(0, 4);
			switch (nextInt) {
				case 0:
					SoundManager.PlayOneShot(ambient0);
					break;
				case 1:
					SoundManager.PlayOneShot(ambient1);
					break;
				case 2:
					SoundManager.PlayOneShot(ambient2);
					break;
				case 3:
					SoundManager.PlayOneShot(ambient3);
					break;
				default:
					break;
			}
		}else{
			// No announcer plays while the runner is not alive.
			if(!forrestControl.isAlive){
				return;
			}
			// This picks 1 to 24 while only 1 to 12 have clips, so about half of the ticks stay
			// silent.
			int nextInt = UnityEngine.Random.Range(1, 25);
			switch (nextInt) {
				case 1:
					SoundManager.PlayOneShot(locutor1);
					break;
				case 2:
					SoundManager.PlayOneShot(locutor2);
					break;
				case 3:
					SoundManager.PlayOneShot(locutor3);
					break;
				case 4:
					SoundManager.PlayOneShot(locutor4);
					break;
				case 5:
					SoundManager.PlayOneShot(locutor5);
					break;
				case 6:
					SoundManager.PlayOneShot(locutor6);
					break;
				case 7:
					SoundManager.PlayOneShot(locutor7);
					break;
				case 8:
					SoundManager.PlayOneShot(locutor8);
					break;
				case 9:
					SoundManager.PlayOneShot(locutor9);
					break;
				case 10:
					SoundManager.PlayOneShot(locutor10);
					break;
				case 11:
					SoundManager.PlayOneShot(locutor11);
					break;
				case 12:
					SoundManager.PlayOneShot(locutor12);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Creates the shared effects source from a Resources prefab if none exists yet.
	/// </summary>
	public static void InitSoundManager() {
		if(audioFX == null){
			GameObject audioSourcePrefab = (GameObject)Resources.Load("GameResources/SFAudioSource");
			GameObject audioSourceSoundManager = (GameObject)Instantiate(audioSourcePrefab);
			audioFX = (AudioSource) (audioSourceSoundManager.GetComponent<AudioSource>());
		}
	}

	public static void PlayOneShot(AudioClip clip) {
		// Nothing plays while the audio listener is paused; otherwise the shared source is created
		// on demand, as in InitSoundManager.
		if(!AudioListener.pause) {
			if(audioFX == null) {
				GameObject audioSourcePrefab = (GameObject)Resources.Load("GameResources/SFAudioSource");
				GameObject audioSourceSoundManager = (GameObject)Instantiate(audioSourcePrefab);
				audioFX = (AudioSource) (audioSourceSoundManager.GetComponent<AudioSource>());
			}
			if(audioFX != null) {
				audioFX.PlayOneShot(clip);
			}else{
				Debug.LogError("audioFX Null with "+clip.name);
			}
		}
	}

	/// <summary>
	/// Replaces whatever clip the looping source had and restarts it.
	/// </summary>
	public void PlayLoopSound(AudioClip clip) {
		audioFXLooping.clip = clip;
		audioFXLooping.Play();
	}

	public void StopLoopSound() {
		audioFXLooping.Stop();
	}

	public AudioClip GetActualClip() {
		return audioMusic.clip;
	}

	public void PlayAnInterferenceSound(string clipName) {
		AudioClip clip = GetAudioClipByName(clipName);
		SoundManager.PlayOneShot(clip);
	}

	public void StartActualSceneryMusicCrossfade() {
		// Skips the crossfade when the scenery has not changed since the last call. A negative
		// scenery uses the first music name.
		int actualScenery = ForrestSceneryManager.GetInstance().GetActualScenery(false);
		if(actualScenery == lastScenery){
			return;
		}
		lastScenery = actualScenery;
		if(actualScenery < 0){
			actualScenery = 0;
		}
		StartMusicCrossfade(GetAudioClipByName(musicNames[actualScenery]));
	}

	public void StartActualSceneryMusicCrossfadeNoCheck() {
		// Unlike StartActualSceneryMusicCrossfade, this neither checks nor updates lastScenery.
		int actualScenery = ForrestSceneryManager.GetInstance().GetActualScenery(false);
		if(actualScenery < 0){
			actualScenery = 0;
		}
		StartMusicCrossfade(GetAudioClipByName(musicNames[actualScenery]));
	}

	public void StartMusicCrossfade(AudioClip newClip) {
		// A running crossfade is stopped so only one coroutine drives the volume. The new one
		// fades out from wherever the volume was left.
		if(crossfadingMusic) {
			StopCoroutine("MusicCrossfade");
		}
		StartCoroutine("MusicCrossfade", newClip);
	}

	IEnumerator MusicCrossfade(AudioClip newClip) {
		// If the music is stopped, the clip is not swapped at all and only a warning is logged.
		if(audioMusic.isPlaying){
			crossfadingMusic = true;
			while(true) {
				// Each frame closes deltaTime*2 of the remaining gap. At 60 fps that is about
				// 3.3%, so a volume of 1.0 falls under 0.05 after roughly 90 frames, about 1.5
				// seconds.
				audioMusic.volume = Mathf.Lerp(audioMusic.volume, 0f, Time.deltaTime * 2);
				if(audioMusic.volume < 0.05f) {
					break;
				}
				yield return null;
			}
			
			audioMusic.clip = newClip;
			audioMusic.Play();
			while(true) {
				audioMusic.volume = Mathf.Lerp(audioMusic.volume, originalMusicVolume, Time.deltaTime * 2);
				// Within 0.05 of the cached level the volume snaps to it, since Lerp never quite
				// reaches the target.
				if(audioMusic.volume > originalMusicVolume-0.05f) {
					audioMusic.volume = originalMusicVolume;
					break;
				}
				yield return null;
			}
			crossfadingMusic = false;
		}else{
			Debug.LogWarning("audioMusic is stopped!");
		}
	}

	public void StopAmbientSound() {
		StartCoroutine("StopAmbientSoundCoroutine");
	}

	/// <summary>
	/// Fades at the same rate as the music. The final Stop and zero volume leave the source silent
	/// rather than at 0.02.
	/// </summary>
	IEnumerator StopAmbientSoundCoroutine() {
		while(true) {
			audioAmbient.volume = Mathf.Lerp(audioAmbient.volume, 0f, Time.deltaTime * 2);
			if(audioAmbient.volume < 0.02f) {
				break;
			}
			yield return null;
		}
		audioAmbient.Stop();
		audioAmbient.volume = 0f;
	}

	public void PlayFootballTunnelAmbientSound() {
		inFootball = true;
		// Debounce: an activation at z 100 ignores further calls until the runner passes z 103.
		// All three football methods share this gate.
		if(forrestTransform.position.z > lastActivationZ){
			lastActivationZ = forrestTransform.position.z + 3;
			// Quiet ambience is doubled for the tunnel: 0.3 becomes 0.6, while 0.7 stays 0.7.
			if(originalAmbientVolume < 0.5f){
				StartCoroutine("FootballTunnelAmbientSound",originalAmbientVolume*2);
			}else{
				StartCoroutine("FootballTunnelAmbientSound",originalAmbientVolume);
			}
		}
	}

	IEnumerator FootballTunnelAmbientSound(float targetVolume) {
		audioAmbient.clip = footballTunnelAmbient;
		audioAmbient.Play();
		while(true) {
			// The fade rate is multiplied by forrestControl.GetSpeedRelation(), so a larger value
			// fades faster.
			audioAmbient.volume = Mathf.Lerp(audioAmbient.volume, targetVolume, Time.deltaTime * 0.4f*forrestControl.GetSpeedRelation());
			if(Mathf.Abs(audioAmbient.volume - targetVolume) < 0.02f) {
				break;
			}
			yield return null;
		}
		audioAmbient.volume = targetVolume;
	}

	public void PlayFootballAmbientInSound() {
		if(!inFootball){
			inFootball = true;
		}
		if(forrestTransform.position.z > lastActivationZ){
			lastActivationZ = forrestTransform.position.z + 3;
			// The extra source starts silent so the coroutine can fade the entry clip in.
			audioExtra.volume = 0;
			audioExtra.clip = footballAmbientIn;
			audioExtra.Play();
			StartCoroutine("FootballAmbientInSound");
		}
	}

	/// <summary>
	/// Runs in two phases, in order: raise the extra source to its cached volume, then fade the
	/// ambient source out and stop it.
	/// </summary>
	IEnumerator FootballAmbientInSound() {
		while(true) {
			audioExtra.volume = Mathf.Lerp(audioExtra.volume, originalExtraVolume, Time.deltaTime*forrestControl.GetSpeedRelation());
			if(Mathf.Abs(audioExtra.volume - originalExtraVolume) < 0.02f) {
				break;
			}
			yield return null;
		}
		audioExtra.volume = originalExtraVolume;

		while(true) {
			audioAmbient.volume = Mathf.Lerp(audioAmbient.volume, 0, Time.deltaTime * 2*forrestControl.GetSpeedRelation());
			if(audioAmbient.volume < 0.02f) {
				break;
			}
			yield return null;
		}
		audioAmbient.Stop();
		audioAmbient.volume = 0;
	}

	public void PlayFootballAmbientOutSound() {
		if(forrestTransform.position.z > lastActivationZ){
			lastActivationZ = forrestTransform.position.z + 3;
			StartCoroutine("FootballAmbientOutSound");
		}
	}

	/// <summary>
	/// First fades ambient up and extra down together, each finishing on its own. Then it fades the
	/// ambient out at half rate and clears inFootball so regular ambience resumes.
	/// </summary>
	IEnumerator FootballAmbientOutSound() {
		audioAmbient.clip = footballAmbientOut;
		audioAmbient.Play();
		bool reachedAmbient = false;
		bool reachedExtra = false;
		while(true) {
			if(!reachedAmbient){
				audioAmbient.volume = Mathf.Lerp(audioAmbient.volume, originalAmbientVolume, Time.deltaTime*forrestControl.GetSpeedRelation());
				if(Mathf.Abs(audioAmbient.volume - originalAmbientVolume) < 0.02f) {
					reachedAmbient = true;
					audioAmbient.volume = originalAmbientVolume;
				}
			}
			if(!reachedExtra){
				audioExtra.volume = Mathf.Lerp(audioExtra.volume, 0, Time.deltaTime*forrestControl.GetSpeedRelation());
				if(audioExtra.volume < 0.02f) {
					reachedExtra = true;
					audioExtra.Stop();
					audioExtra.volume = 0;
				}
			}
			if(reachedAmbient && reachedExtra){
				break;
			}
			yield return null;
		}

		while(true) {
			audioAmbient.volume = Mathf.Lerp(audioAmbient.volume, 0, Time.deltaTime * 0.5f*forrestControl.GetSpeedRelation());
			if(audioAmbient.volume < 0.02f) {
				break;
			}
			yield return null;
		}
		audioAmbient.Stop();
		audioAmbient.volume = 0;
		inFootball = false;
	}

	public void PlayDieComment() {
		// Integer Range 1 to 6 yields 1 to 5, so each of the five comments can play.
		int nextInt = UnityEngine.Random.Range(1, 6);
		switch (nextInt) {
			case 1:
				SoundManager.PlayOneShot(footballCrashComment1);
				break;
			case 2:
				SoundManager.PlayOneShot(footballCrashComment2);
				break;
			case 3:
				SoundManager.PlayOneShot(footballCrashComment3);
				break;
			case 4:
				SoundManager.PlayOneShot(footballCrashComment4);
				break;
			case 5:
				SoundManager.PlayOneShot(footballCrashComment5);
				break;
			default:
				break;
		}
	}
}
