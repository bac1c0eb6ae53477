/*
 * Handles Forrest's hits with obstacles and his pickups of coins and daily-challenge letters.
 * DoCenterAction reads the obstacle's CollisionOptions. If Forrest wears an item or has more than
 * one life, the obstacle is hidden or its collider switched off, debris and a 50-point effect are
 * spawned, 50 points are added, quest counter events are raised and a coroutine restores the
 * obstacle six seconds later; otherwise a death type is recorded. Either way a crash sound picked
 * by obstacle type plays and forrestControl.Die is called. OnTriggerEnter disables each touched
 * pickup collider so it fires once, then scores coins or advances the daily challenge.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Good fro a Frapper car, Python snake, or any simple obstacle. It is  asumed that they have a centered collider.
/// Be careful to have all colliders trigered.
/// </summary>
public class ForrestCollisionFilter : CollisionFilter
{
	/// <summary>
	/// Score script fetched in Awake; coin pickups in OnTriggerEnter are passed to it.
	/// </summary>
	Score score;
	/// <summary>
	/// Holds the debris and points prefabs instantiated on survived hits; set in Start.
	/// </summary>
	EffectsManager effectsManager;
	
	/// <summary>
	/// Static, so shared by every instance: while true, coin triggers are re-enabled and left
	/// unscored by this handler.
	/// </summary>
	public static bool wearShrimpNet=false;
	
	/// <summary>
	/// Esto lo lleva la quest.
	/// </summary>
	public event Action<int> TargetCounterDestroyVehicles;
	/// <summary>
	/// Esto lo lleva la quest.
	/// </summary>
	public event Action<int> TargetCounterDestroyObjects;
	/// <summary>
	/// Esto lo lleva la quest.
	/// </summary>
	public event Action<int> TargetCounterDestroyBoss;
	/// <summary>
	/// Esto lo lleva la quest.
	/// </summary>
	public event Action<int> TargetCounterBeatPlayers;

	/// <summary>
	/// Calls the base Awake before reading sceneAssembler, then disables this component if the
	/// scene has no score script, logging the object name.
	/// </summary>
	protected void Awake () {
		
		base.Awake ();
		
		score = sceneAssembler.GetScoreScript();
		if (score == null) {
			Debug.LogError (name + " ForrestCollisionFilter component: score is null, look at Scene Assembler.");
			base.enabled=false;
		}
	}

	private Transform forrestTransform;
	private SoundManager soundManager;

	/// <summary>
	/// Caches the effects manager, Forrest's transform and the sound manager; DoCenterAction uses
	/// them for survived hits and for the die comment.
	/// </summary>
	void Start () {

		effectsManager = sceneAssembler.GetEffectsManagerScript ();
		
		forrestTransform = sceneAssembler.GetForrestTransform ();
		
		soundManager = sceneAssembler.GetSoundManagerScript ();
	}
	
	/// <summary>
	/// Runs for a front hit. Every path ends in forrestControl.Die, including the one where the
	/// obstacle is smashed and points are given.
	/// </summary>
	protected override void DoCenterAction (Collider collisionCollider) {
		
		//La idea es que hagan cosas diferentes.
		CollisionOptions co = collisionCollider.GetComponent<CollisionOptions>();

        // A missing CollisionOptions is logged and the hit goes straight to Die.
        if (co == null) {
            Debug.Log("<color=yellow>" + collisionCollider.name + " no tiene el componente CollisionOptions</color>");
            forrestControl.Die();
            return;
        }

		// Survivable hit: Forrest wears an item or has more than one life. For example, with lives
		// 2 and no item the obstacle is smashed rather than a death type being recorded.
		if (forrestControl.wearAnItem || forrestControl.lives>1) {
			
			sceneAssembler.GetSmoothCameraScript().ShakeCamera(0.25f, 0.7f);
			// Debris and points effects spawn 1 unit up and 4.5 units along world Z from Forrest,
			// and each copy is destroyed after 1.5 seconds.
			Vector3 fxPositionOffset = new Vector3(0f, 1f, 4.5f);

			switch(co.obstacleType) {
				case CollisionOptions.ObstacleType.Vehicle:
					// Most types hide the whole root object; ActivateGameObject, started by its
					// name as a string, turns it back on after six seconds, so renaming that
					// coroutine breaks the restore.
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisCars, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);

					// Events are raised only when something has subscribed; Vehicle, Car,
					// VietnamVehicle and AlabamaBoss each count one destroyed vehicle.
					if(TargetCounterDestroyVehicles!=null){
						TargetCounterDestroyVehicles(1);
					}

					break;
				case CollisionOptions.ObstacleType.Fence:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisFences, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					break;
				case CollisionOptions.ObstacleType.Tree:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisTrees, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					break;
				case CollisionOptions.ObstacleType.Rock:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisRocks, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					break;
				case CollisionOptions.ObstacleType.Car://Nos chocamos con un auto custom
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisCars, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					
					if(TargetCounterDestroyVehicles!=null){
						TargetCounterDestroyVehicles(1);
					}
					
					break;
				case CollisionOptions.ObstacleType.Referee:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisFences, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					break;
				case CollisionOptions.ObstacleType.Tackling:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisFences, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					break;
				case CollisionOptions.ObstacleType.Jughead:
					// Jughead keeps its object active: only its collider is switched off,
					// SpecialAction gets false, and ActivateCollider re-enables the collider after
					// six seconds.
					Collider c = co.GetComponent<Collider>();
					c.enabled=false;
					co.SpecialAction(false);
					StartCoroutine("ActivateCollider",c);

					if(TargetCounterBeatPlayers!=null){
						TargetCounterBeatPlayers(1);
					}

					break;
				case CollisionOptions.ObstacleType.VietnamFence:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisVietnamFences, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					break;
				case CollisionOptions.ObstacleType.VietnamVehicle:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisCars, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					StartCoroutine("ActivateGameObject", co);
					
					if(TargetCounterDestroyVehicles!=null){
						TargetCounterDestroyVehicles(1);
					}

					break;
				case CollisionOptions.ObstacleType.AlabamaBoss:
					co.root.SetActive(false);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.debrisCars, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					GameObject.Destroy(GameObject.Instantiate(effectsManager.points50, forrestTransform.position + fxPositionOffset, Quaternion.identity), 1.5f);
					// Besides the vehicle count, this type reports an achievement and raises the
					// boss counter.
					AchievementProgressManager.GetInstance().AchieveDestroyAlabamaPickUp();
					StartCoroutine("ActivateGameObject", co);
					
					if(TargetCounterDestroyVehicles!=null){
						TargetCounterDestroyVehicles(1);
					}
					
					if(TargetCounterDestroyBoss != null){
						TargetCounterDestroyBoss(1);
					}

					break;
			}

			//Counters para Quests
			if(TargetCounterDestroyObjects!=null){
				TargetCounterDestroyObjects(1);
			}

			sceneAssembler.GetScoreScript().AddInstantScore(50);

			// The crash is tracked as powerup unless the equipped item is one of the ids listed
			// below, which report casco.
			string powerupUsed = "powerup";

			switch(sceneAssembler.GetItemsManager().equippedItem){
				case 69://mm boonie
				case 73://reds cap
				case 74://sack cap
				case 76://crscap
				case 78://swe cap
				case 79://ny cap
				case 80://Pitt cap
				case 81://ks cap
				case 82://ncds cap
				case 86://mlbb cap
				case 109://lions cap
				case 122://cx jurassic hat
					powerupUsed = "casco";
				break;
			}

			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackCrash(powerupUsed);
			
		}else{			
			// Fatal hit: only the death type is chosen here; Fence also plays the fence's
			// animation and registers its ResettableObject with the scene assembler, while Referee
			// and Jughead get SpecialAction(true).
			switch(co.obstacleType) {
				case CollisionOptions.ObstacleType.Vehicle:
					forrestControl.deathType = ForrestControl.DeathType.ByVehicle;
					break;
				case CollisionOptions.ObstacleType.Fence:
					
					forrestControl.deathType = ForrestControl.DeathType.ByFence;
					
					collisionCollider.animation.Play();
					sceneAssembler.AddResettableObject(collisionCollider.GetComponent<ResettableObject>());
					break;
				case CollisionOptions.ObstacleType.Car:
					forrestControl.deathType = ForrestControl.DeathType.ByVehicle;
					
					UtilCar uc = gameObject.GetComponent<UtilCar>();
					
					if(uc){
						uc.PlayAnimation();	
					}
					
					break;
				case CollisionOptions.ObstacleType.Referee:
					forrestControl.deathType = ForrestControl.DeathType.ByFence;
					co.SpecialAction(true);
					
					
					break;
				case CollisionOptions.ObstacleType.Tackling:
					forrestControl.deathType = ForrestControl.DeathType.ByFence;
					
					
					break;
				case CollisionOptions.ObstacleType.Jughead:
					forrestControl.deathType = ForrestControl.DeathType.ByVehicle;
					co.SpecialAction(true);
					
					
					break;
				case CollisionOptions.ObstacleType.VietnamFence:
					forrestControl.deathType = ForrestControl.DeathType.ByFence;
					break;
				case CollisionOptions.ObstacleType.VietnamVehicle:
					forrestControl.deathType = ForrestControl.DeathType.ByVehicle;
					break;
				case CollisionOptions.ObstacleType.AlabamaBoss:
					forrestControl.deathType = ForrestControl.DeathType.ByVehicle;
					break;
			}
			if(forrestControl.lives>1 && !forrestControl.wearAnItem && !SceneAssembler.thereIsAPowerupActive) {
				forrestControl.lives = 1;
				
				Debug.Log("<color=orange>forrestControl.lives > 1 && !forrestControl.wearAnItem && !SceneAssembler.thereIsAPowerupActive</color>");
			}
		}
		
		
		// The sound depends only on the type, in both branches; Referee, Tackling and Jughead add
		// a die comment, and unlisted types such as Tree, Rock, VietnamFence or VietnamVehicle
		// fall to the crashTree default.
		switch(co.obstacleType){
			case CollisionOptions.ObstacleType.Vehicle:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().crashCar);
				break;
			case CollisionOptions.ObstacleType.Fence:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().crashFence);
				break;
			case CollisionOptions.ObstacleType.Referee:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().refereeCrash);
				
				soundManager.PlayDieComment();
				break;
			case CollisionOptions.ObstacleType.Tackling:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().crashTree);
				
				soundManager.PlayDieComment();
				break;
			case CollisionOptions.ObstacleType.Jughead:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().crashTree);
				
				soundManager.PlayDieComment();
				break;
			case CollisionOptions.ObstacleType.Car:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().crashCar);
				break;
			case CollisionOptions.ObstacleType.AlabamaBoss:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().crashCar);
				break;
			default:
				SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().crashTree);
				
				break;
		}
		forrestControl.Die();
	}
	
	/// <summary>
	/// Hits from below do nothing for Forrest.
	/// </summary>
	protected override void DoDownSideAction (Collider collisionCollider) {}

	/// <summary>
	/// Waits six seconds, then reactivates the root hidden in DoCenterAction.
	/// </summary>
	private IEnumerator ActivateGameObject (CollisionOptions collisionOptions) {
		yield return new WaitForSeconds(6f);
		collisionOptions.root.SetActive(true);
	}
	
	private IEnumerator ActivateCollider (Collider obstacleCollider) {
		yield return new WaitForSeconds(6f);
		obstacleCollider.enabled = true;
	}
	
	/// <summary>
	/// Colliders on the trigger layer are ignored. Any other touched collider is disabled first;
	/// only coins under the shrimp net and daily-challenge letters are re-enabled, and colliders on
	/// other layers stay off.
	/// </summary>
	void OnTriggerEnter (Collider _collider)
	{
		int layer = _collider.gameObject.layer;
		
		if(layer != sceneAssembler.triggerLayerIndex ){
			//Lo deshabilito para que no pueda disparar el evento mas de una vez.
			_collider.enabled = false;
			
			if(layer == sceneAssembler.coinLayerIndex){
				
				if( wearShrimpNet) {
					_collider.enabled = true;
					return;
				}			
				// Each coin is scored once, since its collider stays disabled afterwards.
				score.ProcessScorableItem(_collider);

			}else if(layer == sceneAssembler.dailyChallengueLayerIndex){

				EvaluateDailyChallenge();
				DailyChallengeLetter3D.UpdateDailyChallengeLetter3D(); // Lo hago aca por que acá se actualiza el CurrentDailyChallengeProgress

				// Expects the letter to carry a ForrestSetFilter; its parent hides the
				// instantiated letter before the collider is switched back on.
				_collider.GetComponent<ForrestSetFilter>().forrestSetFilterParent.HideInstanciated();
				_collider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Reads the current phrase before NewLetterTaken registers the letter, so both analytics
	/// events use that phrase. OneLetter adds nothing; OneWord shows the word notification and any
	/// other reward the mystery box one, each tracking two events. The dialog shows for 2 seconds
	/// in every case.
	/// </summary>
	public void EvaluateDailyChallenge(){

		NewDailyChallengeManager manager = NewDailyChallengeManager.Instance;

		string analitycsPhrase = manager.GetActualPhrase();

		NewDailyChallengeManager.DailyChallengeReward dailyChallengeReward = NewDailyChallengeManager.Instance.NewLetterTaken();
		
		if(dailyChallengeReward.Equals(NewDailyChallengeManager.DailyChallengeReward.OneLetter)){

		}else if(dailyChallengeReward.Equals(NewDailyChallengeManager.DailyChallengeReward.OneWord)){

			GUIManager.GetInstance ().ShowInGameNotification (Localization.Get ("daily_challenge_one_word"), 2f);
			SFGameOverCompleteInfoManager.Instance.YouGotDailyChallenge ();
			AnalyticsManager.GetInstance().TrackEvent("DailyChallenge", AnalyticsManager.GetInstance().ParamsFactory.DailyChallenge(analitycsPhrase), false);
			AnalyticsManager.GetInstance().TrackEvent("Daily Challenge", AnalyticsManager.GetInstance().ParamsFactory.DailyChallengeDay(manager.GetDayNumber()), false);
			
		}else{
			GUIManager.GetInstance().ShowInGameNotification(Localization.Get("you_got_mistery_box"), 2f);
			SFGameOverCompleteInfoManager.Instance.YouGotDailyChallenge ();
			AnalyticsManager.GetInstance().TrackEvent("DailyChallenge", AnalyticsManager.GetInstance().ParamsFactory.DailyChallenge(analitycsPhrase), false);
			AnalyticsManager.GetInstance().TrackEvent("Daily Challenge", AnalyticsManager.GetInstance().ParamsFactory.DailyChallengeDay(manager.GetDayNumber()), false);
			
		}

		GUIManager.GetInstance().ShowDailyChallengeDialog(2f);		
	}
}
