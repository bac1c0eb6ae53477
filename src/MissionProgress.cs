/*
 * Animates the end-of-run mission popup. Mission rows slide in and each progress bar fills toward
 * its mission's progress. When every mission of the current group is complete, the multiplier
 * label steps up by one, possibly unlocking a zone, before the rows slide out and the next group
 * of three is shown. All figures come from the MissionProgressData snapshot, and rounds selects
 * which group is displayed. Timings derive from maxFillTime, which the fill coroutines set; if a
 * group is incomplete, Continue hands control onward after a delay.
 */
using UnityEngine;
using System.Collections;

public class MissionProgress : MonoBehaviour 
{
	public UILabel multiplier1;
	public UILabel multiplier1Shadow;
	
	public UILabel nozoneMultiplier1;
	public UILabel nozoneMultiplier1Shadow;

	public GameObject nextZoneObject;
	public GameObject zoneObject;
	public GameObject nozoneObject;
	public GameObject zoneShadow;
	public GameObject lockObject;
	public UISprite nextZone;
	public UISprite nextZoneShadow;
	public UILabel zoneMultiplier;
	
	public UILabel missionDesc1;
	public UILabel missionDesc2;
	public UILabel missionDesc3;
	
	public GameObject check1;
	public GameObject check2;
	public GameObject check3;
	
	public UIProgressBar progress1;
	public UIProgressBar progress2;
	public UIProgressBar progress3;
	
	public TweenScale tweenScale1;
	public TweenScale tweenScale2;
	public TweenScale tweenScale3;
	
	public TweenScale tweenMultiplier;
	public TweenScale tweenMultiplier2;
	
	public TweenScale tweenMult1;
	public TweenScale tweenMult2;
	
	public ParticleSystem burstStars1;
	public ParticleSystem burstStars2;
	public ParticleSystem burstStars3;
	public ParticleSystem burstStarsMultiplier;
	public ParticleSystem burstStarsZone;
	public ParticleSystem burstStarsMultiplier2;
	
	public TweenAlpha starBGAlpha;
	public TweenAlpha starBGAlpha2;
	public TweenAlpha alphaMultiplier;
	public TweenAlpha alphaNozoneMultiplier;
	
	public GameObject missionRow1;
	public GameObject missionRow2;
	public GameObject missionRow3;
	
	public TweenPosition missionRow1Move;
	public TweenPosition missionRow2Move;
	public TweenPosition missionRow3Move;
	
	/// <summary>
	/// Row tween waypoints: rows slide from initial to middle when shown and from middle to final
	/// when leaving; the tweens are re-aimed between the two legs.
	/// </summary>
	public Vector3 initial1;
	public Vector3 middle1;
	public Vector3 final1;
	public Vector3 initial2;
	public Vector3 middle2;
	public Vector3 final2;
	public Vector3 initial3;
	public Vector3 middle3;
	public Vector3 final3;
	
	/// <summary>
	/// Multiplier values at which zones unlock; UpdatePopUp and UpdateMultipliers compare
	/// initialMultiplier + rounds against them.
	/// </summary>
	private const int LEVEL_TO_UNLOCK_R66 = 3;
	private const int LEVEL_TO_UNLOCK_FOOTBALL = 7;
	private const int LEVEL_TO_UNLOCK_VIETNAM = 10;
	
	private const string ZONES_SPRITE_R66 = "UI_Zones_Route66_locked";
	private const string ZONES_SPRITE_FOOTBALL = "UI_Zones_Football_locked";
	private const string ZONES_SPRITE_VIETNAM = "UI_Zones_Vietnam_locked";
	
	public GameObject jennyDialog;
	private bool jennyButtonPressed = false;
	
	MissionProgressData data;
	
	/// <summary>
	/// Missions counted complete in the current round; reaching the mission count triggers the
	/// multiplier sequence.
	/// </summary>
	int completed = 0;
	
	/// <summary>
	/// Index of the group of missions on screen; entry k of the group is read at k + rounds * 3.
	/// </summary>
	int rounds = 0;
	
	public float timeToFill = 1.2f;
	public float timeToContinue = 3.0f;
	public float timeBetweenMissions = 1.5f;
	
	/// <summary>
	/// Longest fill duration among the bars started this round, raised by FillMission; -1 until a
	/// bar starts and reset after each round.
	/// </summary>
	private float maxFillTime = -1;
	/// <summary>
	/// Counter FillMission uses to stagger bar starts by 0.2 s per bar.
	/// </summary>
	private float progressBarGap = 0;
	/// <summary>
	/// Length of the multiplier sequence, split into 60, 40 and 30 percent waits.
	/// </summary>
	private float timeBetweenUpdates = 0;
	
	/// <summary>
	/// Set once a zone unlocks, so that ResetTweeners restores the zone sprite tint that ShowZone
	/// overwrote.
	/// </summary>
	private bool resetTweeners = false;
	private Color originalColor;
	
	private SoundManager soundManager;
	
	void Awake () 
	{
		data = MissionProgressData.Instance;
		soundManager = SceneAssembler.GetInstance().GetSoundManagerScript();
	}
	void Start () 
	{
		UpdatePopUp();
		StartCoroutine(GetMissionsRowsStart());
	}
	
	private void UpdatePopUp()
	{
		if(!lockObject.activeSelf)lockObject.SetActive(true);
		
		// With m = initialMultiplier + rounds, the branches pick the next locked zone: m below 3
		// shows Route66 with X3, 3 to 6 Football with X7, 7 to 9 Vietnam with X10, and 10 or more
		// hides the zone panel and shows m on the no-zone label. For m = 5 the Football sprite and
		// X7 appear, and nextZoneShadow gets the zone after that.
		if(data.initialMultiplier + rounds < LEVEL_TO_UNLOCK_VIETNAM)
		{
			multiplier1.text = "X"+(data.initialMultiplier + rounds).ToString();
			multiplier1Shadow.text = multiplier1.text;
		}
		
		if(data.initialMultiplier + rounds < LEVEL_TO_UNLOCK_R66)
		{
			nextZone.spriteName = ZONES_SPRITE_R66;
			nextZoneShadow.spriteName = ZONES_SPRITE_FOOTBALL;
			zoneMultiplier.text = "X"+3;
		}
		else if(data.initialMultiplier + rounds >= LEVEL_TO_UNLOCK_R66 && data.initialMultiplier + rounds < LEVEL_TO_UNLOCK_FOOTBALL)
		{
			nextZone.spriteName = ZONES_SPRITE_FOOTBALL;
			nextZoneShadow.spriteName = ZONES_SPRITE_VIETNAM;
			zoneMultiplier.text = "X"+7;
		}
		else if(data.initialMultiplier + rounds >= LEVEL_TO_UNLOCK_FOOTBALL && data.initialMultiplier + rounds < LEVEL_TO_UNLOCK_VIETNAM)
		{
			nextZone.spriteName = ZONES_SPRITE_VIETNAM;
			zoneMultiplier.text = "X"+LEVEL_TO_UNLOCK_VIETNAM;
		}
		else if(data.initialMultiplier + rounds >= LEVEL_TO_UNLOCK_VIETNAM)
		{
			if(data.initialMultiplier + rounds == LEVEL_TO_UNLOCK_VIETNAM) zoneShadow.SetActive(true);
			zoneObject.SetActive(false);
			nextZoneObject.SetActive(false);
			nozoneObject.SetActive(true);
			nozoneMultiplier1.text = "X"+(data.initialMultiplier + rounds).ToString();
			nozoneMultiplier1Shadow.text = "X"+(data.initialMultiplier + rounds).ToString();
		}
		
		// Descriptions are read in groups of three, so round r needs at least 3r + 3 entries;
		// later groups arrive through MissionProgressData.SaveMission.
		missionDesc1.text = data.missionsDesc[0 + (rounds * 3)];
		missionDesc2.text = data.missionsDesc[1 + (rounds * 3)];
		missionDesc3.text = data.missionsDesc[2 + (rounds * 3)];
	}
	
	IEnumerator GetMissionsRowsStart()
	{
		yield return StartCoroutine(GetMissionsRows());
		InitFillProgressBars();
	}
	
	/// <summary>
	/// Checks and bars are cleared first because the rows are reused between rounds. The rows slide
	/// in 0.2 s apart, then each tween is re-aimed to middle→final and rewound while disabled, so
	/// the next enable in BackToBegining plays the exit leg.
	/// </summary>
	IEnumerator GetMissionsRows()
	{
		check1.SetActive(false);
		check2.SetActive(false);
		check3.SetActive(false);
		
		progress1.value = 0;
		progress2.value = 0;
		progress3.value = 0;
		
		missionRow1Move.enabled = true;
		yield return new WaitForSeconds(0.2f);
		missionRow2Move.enabled = true;
		yield return new WaitForSeconds(0.2f);
		missionRow3Move.enabled = true;
		yield return new WaitForSeconds(0.6f);
		
		missionRow1Move.from = middle1;
		missionRow1Move.to = final1;
		missionRow1Move.ResetToBeginning();
		missionRow1Move.enabled = false;
		
		missionRow2Move.from = middle2;
		missionRow2Move.to = final2;
		missionRow2Move.ResetToBeginning();
		missionRow2Move.enabled = false;
		
		missionRow3Move.from = middle3;
		missionRow3Move.to = final3;
		missionRow3Move.ResetToBeginning();
		missionRow3Move.enabled = false;
	}
	
	/// <summary>
	/// StartCoroutine runs FillMission synchronously up to its first yield, which is where it
	/// raises maxFillTime, so when this loop ends maxFillTime already holds the longest fill for
	/// timing the sound and the next step.
	/// </summary>
	private void InitFillProgressBars()
	{
		bool found = false;
		int totalMissions = BravoMissionManager.Instance.missions;
		for(int i = 0; i < totalMissions; i++)
		{
			// A mission counts as complete if its ID appears in this round's window of
			// completedMissions; indices past the end of the list are skipped.
			for(int j = (rounds * totalMissions); j < (rounds * totalMissions + totalMissions); j++)
			{
				if(j < data.completedMissions.Count)
				{
					if(data.completedMissions[j] == data.missionsIds[i + (rounds * totalMissions)])
					{
						found = true;
						completed++;
						StartCoroutine(FillMission(i, 1));
						break;
					}
				}	
			}
			if(!found)
			{
				float targetProgress = 0;
				// In the first round the live progress is used, falling back to the saved initial
				// value when it reads 0, and a value of 1 is counted complete here; later rounds
				// use the live progress only. Zero progress starts no fill.
				if(rounds == 0)
				{
					targetProgress = BravoMissionManager.Instance.Get(data.missionsIds[i + (rounds * 3)]).GetProgress();
					if(targetProgress == 0)
					{
						targetProgress = data.initialProgress[i];
					}
					if(targetProgress == 1)
					{
						completed++;
					}
				}
				else
				{
					targetProgress = BravoMissionManager.Instance.Get(data.missionsIds[i + (rounds * 3)]).GetProgress();
				}
				
				if(targetProgress > 0)
					StartCoroutine(FillMission(i, targetProgress));
			}
			found = false;
		}
		soundManager.PlayLoopSound(soundManager.quantityFill);
		Invoke("StopFillSound", maxFillTime);
		// When all are complete, the multiplier sequence gets maxFillTime + 0.4 +
		// timeBetweenMissions, e.g. 1.2 + 0.4 + 1.5 = 3.1 s with default timings and a full bar;
		// otherwise Continue fires after maxFillTime + 0.4 + timeToContinue, e.g. 4.6 s.
		if(completed >= BravoMissionManager.Instance.missions)
		{
			timeBetweenUpdates = maxFillTime + 0.4f + timeBetweenMissions;
			StartCoroutine(UpdateMultipliers());
		}
		else
		{
			Invoke ("Continue", maxFillTime + 0.4f + timeToContinue);
		}
	}
	
	private void StopFillSound()
	{
		soundManager.StopLoopSound();
	}
	
	/// <summary>
	/// Waits 60% of timeBetweenUpdates before fading in the star background, then 40% more before
	/// raising the label to m + 1, then 30% after any unlock before fading out; zone or no-zone
	/// variants are chosen by whether m is below 10.
	/// </summary>
	IEnumerator UpdateMultipliers()
	{
		yield return new WaitForSeconds(timeBetweenUpdates * 0.6f);
		if(data.initialMultiplier + rounds < LEVEL_TO_UNLOCK_VIETNAM)
		{
			starBGAlpha.enabled = true;
			starBGAlpha.PlayForward();
		}
		else
		{
			starBGAlpha2.enabled = true;
			starBGAlpha2.PlayForward();
		}
		yield return new WaitForSeconds(timeBetweenUpdates * 0.4f);
		multiplier1.text = "X"+(data.initialMultiplier + rounds + 1).ToString();
		multiplier1Shadow.text = multiplier1.text;
		
		nozoneMultiplier1.text = "X"+(data.initialMultiplier + rounds + 1).ToString();
		nozoneMultiplier1Shadow.text = "X"+(data.initialMultiplier + rounds + 1).ToString();
		
		SoundManager.PlayOneShot(soundManager.guiSurpriseBox);
		if(data.initialMultiplier + rounds < LEVEL_TO_UNLOCK_VIETNAM)
		{
			tweenMult1.enabled = true;
			tweenMultiplier.enabled = true;
			alphaMultiplier.enabled = true;
			burstStarsMultiplier.Play();
		}
		else
		{
			tweenMult2.enabled = true;
			tweenMultiplier2.enabled = true;
			alphaNozoneMultiplier.enabled = true;
			burstStarsMultiplier2.Play();
		}
		// A zone unlocks when the new multiplier lands exactly on 3, 7 or 10.
		if(data.initialMultiplier + rounds + 1 == LEVEL_TO_UNLOCK_R66 || data.initialMultiplier + rounds + 1 == LEVEL_TO_UNLOCK_FOOTBALL || data.initialMultiplier + rounds + 1 == LEVEL_TO_UNLOCK_VIETNAM)
		{
			yield return StartCoroutine(UnlockZone());
		}
		yield return new WaitForSeconds(timeBetweenUpdates * 0.3f);
		if(data.initialMultiplier + rounds <= LEVEL_TO_UNLOCK_VIETNAM)
		{
			starBGAlpha.PlayReverse();
		}
		else
		{
			starBGAlpha2.PlayReverse();
		}
		yield return StartCoroutine(BackToBegining());
		// Advances to the next group and clears per-round state before rebuilding the popup, so
		// the next round's fills recompute maxFillTime from -1.
		rounds++;
		maxFillTime = -1;
		completed = 0;
		ResetTweeners();
		UpdatePopUp();
		StartCoroutine(GetMissionsRowsStart());
	}
	
	/// <summary>
	/// ShowZone overwrites the zone tint, so the flag is set first. After the reveal, the unlock at
	/// multiplier 3 also blocks on the dialog until JennyButtonPressed is called.
	/// </summary>
	IEnumerator UnlockZone()
	{
		resetTweeners = true;
		
		yield return new WaitForSeconds(1.2f);
		
		SoundManager.PlayOneShot(soundManager.goalAchieved4);
		burstStarsZone.Play();
		lockObject.SetActive(false);
		
		yield return StartCoroutine(ShowZone());
		yield return new WaitForSeconds(2.0f);
		
		if(data.initialMultiplier + rounds + 1 == LEVEL_TO_UNLOCK_R66)
		{
			jennyDialog.SetActive(true);
			yield return StartCoroutine(WaitForJennyButton());
			jennyDialog.SetActive(false);
		}
	}
	
	IEnumerator WaitForJennyButton()
	{
		// Polls once per frame; the flag is cleared afterwards so a later wait needs a new press.
		while(!jennyButtonPressed)
		{
			yield return null;
		}
		jennyButtonPressed = false;
	}
    public void JennyButtonPressed()
    {
        jennyButtonPressed = true;
    }
	
	/// <summary>
	/// Lerps the zone sprite from its stored tint to white over about one second; Color.Lerp clamps
	/// t, so the last frame lands on white.
	/// </summary>
	IEnumerator ShowZone()
	{
		float accumTime = 0;
		originalColor = nextZone.color;
		while(accumTime < 1.0f)
		{
			accumTime += Time.deltaTime;
			nextZone.color = Color.Lerp(originalColor, Color.white, accumTime);
			yield return null;
		}
	}
	
	IEnumerator BackToBegining()
	{
		missionRow1Move.enabled = true;
		yield return new WaitForSeconds(0.2f);
		missionRow2Move.enabled = true;
		yield return new WaitForSeconds(0.2f);
		missionRow3Move.enabled = true;
		yield return new WaitForSeconds(0.6f);
		
		missionRow1Move.from = initial1;
		missionRow1Move.to = middle1;
		missionRow1Move.ResetToBeginning();
		missionRow1Move.enabled = false;
		
		missionRow2Move.from = initial2;
		missionRow2Move.to = middle2;
		missionRow2Move.ResetToBeginning();
		missionRow2Move.enabled = false;
		
		missionRow3Move.from = initial3;
		missionRow3Move.to = middle3;
		missionRow3Move.ResetToBeginning();
		missionRow3Move.enabled = false;
	}
	
	private void ResetTweeners()
	{
		if(resetTweeners)
			nextZone.color = originalColor;	
	}
	
	/// <summary>
	/// Fills one bar toward progress (0..1) at 1.2 times real time: the bar shows accumTime /
	/// timeToFill and stops once accumTime passes timeToFill * progress. For timeToFill 1.2 and
	/// progress 0.5 the loop ends past 0.6, about 0.5 s of real time.
	/// </summary>
	IEnumerator FillMission(int mission, float progress)
	{
		float restTimeToFill = timeToFill * progress;
		
		if(restTimeToFill > maxFillTime)
			maxFillTime = restTimeToFill;
		
		// progressBarGap runs 1, 2, 3 and wraps to 1 past the mission count, giving start delays
		// of 0, 0.2 and 0.4 s.
		progressBarGap++;
		if(progressBarGap > BravoMissionManager.Instance.missions)
			progressBarGap = 1;
		
		if(progressBarGap > 1)
		{
			yield return new WaitForSeconds((progressBarGap - 1) * 0.2f);
		}
		
		float accumTime = 0;
		while(accumTime <= restTimeToFill)
		{	
			accumTime += Time.deltaTime * 1.2f;
			switch(mission)
			{
			case 0:
				progress1.value = Mathf.Clamp01(accumTime / timeToFill);
				break;
			case 1:
				progress2.value = Mathf.Clamp01(accumTime / timeToFill);
				break;
			case 2:
				progress3.value = Mathf.Clamp01(accumTime / timeToFill);
				break;
			}
			yield return null;
		}
		// Only a full bar plays its row's check, scale tween, sound and burst.
		if(progress == 1)
		{
			switch(mission)
			{
				case 0:
					check1.SetActive(true);
					tweenScale1.enabled = true;
					SoundManager.PlayOneShot(soundManager.goalAchieved1);
					burstStars1.Play();
					break;
				case 1:
					check2.SetActive(true);
					tweenScale2.enabled = true;
					SoundManager.PlayOneShot(soundManager.goalAchieved2);
					burstStars2.Play();
					break;
				case 2:
					check3.SetActive(true);
					tweenScale3.enabled = true;
					SoundManager.PlayOneShot(soundManager.goalAchieved3);
					burstStars3.Play();
					break;
			}
		}
	}
	
	/// <summary>
	/// Codes 1 to 3 rewind the check scale tween of that row, 4 rewinds the zone multiplier tweens
	/// and 5 the no-zone ones, so each can replay in a later round.
	/// </summary>
	public void FinishTween(int tweener)
	{
		switch(tweener)
		{
		case 1:
			tweenScale1.ResetToBeginning();
			tweenScale1.enabled = false;
			break;
		case 2:
			tweenScale2.ResetToBeginning();
			tweenScale2.enabled = false;
			break;
		case 3:
			tweenScale3.ResetToBeginning();
			tweenScale3.enabled = false;
			break;
		case 4:
			tweenMult1.ResetToBeginning();
			tweenMult1.enabled = false;
			tweenMultiplier.ResetToBeginning();
			tweenMultiplier.enabled = false;
			alphaMultiplier.ResetToBeginning();
			alphaMultiplier.enabled = false;
			break;
		case 5:
			tweenMult2.ResetToBeginning();
			tweenMult2.enabled = false;
			tweenMultiplier2.ResetToBeginning();
			tweenMultiplier2.enabled = false;
			alphaNozoneMultiplier.ResetToBeginning();
			alphaNozoneMultiplier.enabled = false;
			break;
		}
	}
	
	private void Continue()
	{
		SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
	}
}
