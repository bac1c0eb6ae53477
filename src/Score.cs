/*
 * Tracks the run's score, coins and distance. Every updateInterval seconds, UpdateScore turns
 * forward progress along z, plus any instant bonus, into points passed through the active
 * power-ups and the scene multiplier. It then refreshes the HUD label and raises the score and
 * distance events. ProcessScorableItem scores each coin and derives the coin count from the points
 * it added. Achievement steps are reported at fixed thresholds along the way.
 * SaveScoreAndCollectedCoins stores the score and the unsaved coins on pause and quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Score : MonoBehaviour, IReset
{
	private SceneAssembler sceneAssembler;
	private int score;
	private int actualDistance;
	private int traveledDistance;
	/// <summary>
	/// Distance already scored. Only the gain over it earns points, so standing still or moving
	/// back earns nothing.
	/// </summary>
	private int lastDistance;
	private int coins;
	private int instantScore;
	private int bonbons;
	private string scoreText;
	
	[Range(0.1f, 1f)] public float updateInterval = 0.125f;
	
	public LinkedList<IScorablePowerUp> powerUps;
	
	private Transform forrestTransform;
	private ForrestControl forrestControl;
	private bool maxScoreShowed;
	private bool coinsCollected;
	/// <summary>
	/// Coins already handed to the scene assembler, so each save adds only the difference.
	/// </summary>
	private int coinsSaved;
	private float relationCoinScore;
	private float lastScoreWithoutJump;
	private float lastCoinWithoutJump;
	/// <summary>
	/// Next distance at which a travel achievement step is reported; it rises by 46 each time.
	/// </summary>
	private int distanceAchievementsUpdateSpeed = 46;
	/// <summary>
	/// Next score at which a score achievement step is reported; it rises by 100 each time.
	/// </summary>
	private int scoreAchievementsUpdateSpeed = 100;

	public event System.Action<int> TargetCounterCoins;
	public event System.Action<int> TargetCounterScore;
	public event System.Action<int> TargetCounterDistance;
	
	public void SetForrestTransform (Transform t)
	{
		forrestTransform = t;
	}
	
	void Reset ()
	{
		updateInterval = 0.125f;
	}
	
	void Awake ()
	{
		powerUps = new LinkedList<IScorablePowerUp>();
		
		sceneAssembler = SceneAssembler.GetInstance();
		forrestTransform = sceneAssembler.GetForrestTransform();
		
		// A missing runner transform is logged as an error outside the splash scene. Either way
		// the component is disabled, which keeps Start from starting the score timer.
		if (forrestTransform == null)
		{
			if (Application.loadedLevelName != "SplashScene")
				Debug.LogError("Score: forrestTransform is null, look at Scene Assembler.");
			enabled = false;
		}
		
		forrestControl = sceneAssembler.GetForrestControlScript();
	}
	
	void Start ()
	{
		sceneAssembler.AddResettablePermanentObject(this);	
		
		relationCoinScore = 0.1f;

		// The first update runs one interval after Start and then repeats. The interval is read
		// once here, so later changes have no effect.
		InvokeRepeating("UpdateScore", updateInterval, updateInterval);
	}

	private void UpdateScore()
	{
		// instantScore shifts the measured distance, so a bonus counts as extra travel: z 120.7
		// with 30 instant gives 150.
		actualDistance = Mathf.FloorToInt(forrestTransform.position.z) + instantScore;

		if (actualDistance >= 0)
		{
			// With lastDistance 140 and actualDistance 150, 10 units are scored this tick.
			traveledDistance = actualDistance - lastDistance;

			if (traveledDistance > 0)
			{
				// Only one step is reported per tick, even if several 46-unit marks were passed at
				// once.
				if (actualDistance >= distanceAchievementsUpdateSpeed)
				{
					distanceAchievementsUpdateSpeed += 46;
					AchievementProgressManager.GetInstance().ActionTravelDistance();
				}
				
				score += CalculateScore(traveledDistance, Constants.ScorableType.traveledDistance);
				lastDistance = actualDistance;
			}
		}

		UpdateGUIScore();

		if (TargetCounterScore != null)
			TargetCounterScore.Invoke(score);

		// The distance event reports raw z, without instantScore.
		if (TargetCounterDistance != null)
			TargetCounterDistance.Invoke(Mathf.FloorToInt(forrestTransform.position.z));
	}

	public void ProcessScorableItem(Collider _collider)
	{
		if (!coinsCollected)
		{
			coinsCollected = true;
		}
		
		int _previousScore = score;
		
		score += CalculateScore(10, Constants.ScorableType.coins);

		// Coins are the points this pickup added times 0.1, truncated. A plain 10 gives 1 coin, a
		// power-up that doubles it gives 2, and under 10 points gives none. Double-coin mode then
		// doubles the result.
		int _amountCoins = (int)((score - _previousScore) * relationCoinScore);
		coins += (sceneAssembler.GetSetGeneratorManager().amountDoubleCoin < 1) ? _amountCoins : _amountCoins * 2;

		AchievementProgressManager.GetInstance().ActionGetCoins();
		
		if (forrestControl.hangGlider)
		{
			AchievementProgressManager.GetInstance().ActionGetHangGliderCoins();
		}
		else
		{
			if (forrestControl.isJumping || forrestControl.isFalling)
				AchievementProgressManager.GetInstance().ActionGetCoinsJumping();
			
			// A coin with no jump since the stamp counts and restamps with the current time. A
			// newer jump moves the stamp just past that jump and resets the streak. When the two
			// are equal, as when both are zero, neither branch runs.
			if (forrestControl.lastJump < lastCoinWithoutJump)
			{
				lastCoinWithoutJump = Time.time;
				AchievementProgressManager.GetInstance().ActionGetCoinsWithoutJump();
			}
			else if (forrestControl.lastJump > lastCoinWithoutJump)
			{
				lastCoinWithoutJump = forrestControl.lastJump + 0.1f;
				AchievementProgressManager.GetInstance().ResetActionGetCoinsWithoutJump();
			}
		}

		GUIManager.GetInstance().SetCoins(coins.ToString());
		
		if (TargetCounterCoins != null)
			TargetCounterCoins.Invoke(coins);
	}

	private int CalculateScore(int baseScore, Constants.ScorableType scorableItemType)
	{
		// Power-ups apply in list order, each one receiving the previous result.
		if (powerUps.Count > 0)
		{
			foreach (IScorablePowerUp _scorablePowerUp in powerUps)
			{
				baseScore = _scorablePowerUp.CalculateScore(baseScore, scorableItemType);
			}
		}

		// Only distance points get the scene multiplier; coin points do not.
		if (scorableItemType == Constants.ScorableType.traveledDistance)
			baseScore *= sceneAssembler.GetMultiplierValue(false);
	
		// This compares the score from before this call's points, because the caller adds the
		// return value afterwards.
		if (score >= scoreAchievementsUpdateSpeed)
		{
			scoreAchievementsUpdateSpeed += 100;
			AchievementProgressManager.GetInstance().ActionGetScore();
			
			// In the lawn mower the no-jump score streak is neither advanced nor reset.
			if (forrestControl.lawnMower)
			{
				AchievementProgressManager.GetInstance().ActionGetScoreInLawnMower();
			}
			else if (forrestControl.lastJump < lastScoreWithoutJump)
			{
				lastScoreWithoutJump = Time.time;
				AchievementProgressManager.GetInstance().ActionGetScoreWithoutJump();
			}
			else if (forrestControl.lastJump > lastScoreWithoutJump)
			{
				lastScoreWithoutJump = forrestControl.lastJump;
				AchievementProgressManager.GetInstance().ResetActionGetScoreWithoutJump();
			}
		}
		
		return baseScore;
	}

	private void UpdateGUIScore()
	{
		// In map mode, level types other than COLLECT_COINS and NONE show the target counter
		// instead of the score.
		if (MapLevelManager.Instance.modeMap &&
		    	MapLevelManager.Instance.pedestal.levelType != Pedestal.LevelType.COLLECT_COINS && 
				MapLevelManager.Instance.pedestal.levelType != Pedestal.LevelType.NONE)
		{
			GUIManager.GetInstance().SetScoreLabel(MapLevelManager.Instance.GetTargetCounterFormatted());
		}
		else if (actualDistance >= 0)
		{
			scoreText = score.ToString();
			GUIManager.GetInstance().SetScoreLabel(scoreText);
		}
	}

	public void SaveScoreAndCollectedCoins()
	{
		sceneAssembler.SetMaxScore(score);
		SocialIntegrationManager.Instance.SocialPlatform.SubmitScore(score,"YOUR_LEADERBOARD_ID");
		
		
		// Adds only coins picked up since the last save: 37 coins with 25 saved adds 12.
		if (coinsCollected)
		{
			coinsCollected = false;
			sceneAssembler.AddCoin(0, coins - coinsSaved);
			coinsSaved = coins;
		}
		// Committed here: the save game's own pause and quit hooks may have run before this one.
		sceneAssembler.GetSaveGame().CommitIfDirty();

		StopAllCoroutines();
	}
	
	void OnApplicationQuit ()
	{
		SaveScoreAndCollectedCoins();
	}

	void OnApplicationPause ()
	{
		SaveScoreAndCollectedCoins();
	}

	public void ForrestHide() {}
	
	public void ForrestReset()
	{
		StopAllCoroutines();

		// The multiplier is reverted only when power-ups were active. Score, coins and distances
		// are not cleared here.
		if (powerUps.Count > 0)
		{
			powerUps.Clear();
			sceneAssembler.RevertMultiplierValue();
		}

		instantScore = 0;
	}

	public int ScoreValue
	{
		get
		{
			return score;
		}
	}
	
	public int Coins 
	{ 
		get { return coins; }
		set { coins = value; }
	}
	
	public int Bonbons 
	{ 
		get { return bonbons; }
		set { bonbons = value; }
	}

	/// <summary>
	/// Moving the baseline means the next tick scores only progress beyond this value.
	/// </summary>
	public void SetLastDistance(int newLastDistance)
	{
		lastDistance = newLastDistance;
	}
	
	/// <summary>
	/// Bonuses accumulate and stay part of actualDistance until ForrestReset clears them. Each
	/// bonus is scored once, through the distance gain.
	/// </summary>
	public void AddInstantScore(int iScore)
	{
		instantScore += iScore;
	}
}
