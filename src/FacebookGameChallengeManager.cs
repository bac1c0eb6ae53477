/*
 * Runs Facebook friend challenges around a game run and keeps a persisted record of them.
 * ChallengeFriend and AcceptChallenge take the bet, remember the rival and start a game.
 * NotifyGameFinished then settles the run, either sending a new challenge or scoring an accepted
 * one, and clears that state. Events from FacebookIntegrationManager, wired up by Init, move
 * requests between the waiting, opened and finished lists of a FacebookChallengeRecord that is
 * loaded lazily from disk. Changes only set a dirty flag; Commit or CommitIfDirty writes the
 * record.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacebookGameChallengeManager {
	
	/// <summary>
	/// Each game costs the bet up front and a win pays the prize, so a won challenge nets 50 coins
	/// and a lost one costs 50.
	/// </summary>
	private const int DEFAULT_BET_AMOUNT = 50;
	private const int DEFAULT_PRIZE_AMOUNT = 100;
	public const int MAX_REQUEST_LIST_COUNT = 20;
	
	private const string PATH_CHALLENGES_RECORD = "Facebook_challenges_record"; 
	
	private static FacebookGameChallengeManager newFacebookGameChallengeManager;
	
	/// <summary>
	/// Set by every record change and cleared only by Commit.
	/// </summary>
	private bool dirty;
	private FacebookChallengeRecord facebookChallengeRecord;
	private FacebookIntegrationManager facebookIntegrationManager;
	
	/// <summary>
	/// Together with userToBeat, this tells NotifyGameFinished which kind of run ended: both are
	/// set for an accepted challenge, only userToBeat for a new one, and neither for a normal game.
	/// </summary>
	private FBRequestDAO challenge;
	private FBUserDAO userToBeat;
	/// <summary>
	/// Holds the challenge passed to ShowChallengeResultDialog, or null after a new challenge was
	/// sent.
	/// </summary>
	public  FBRequestDAO lastChallenge;
	
	public static FacebookGameChallengeManager Instance {
		get {
			if (newFacebookGameChallengeManager == null) {
				newFacebookGameChallengeManager = new FacebookGameChallengeManager();
			}
			return newFacebookGameChallengeManager;
		}
	}

	/// <summary>
	/// Must run before the challenge actions and handlers, since facebookIntegrationManager is set
	/// only here; calling it twice subscribes every handler twice.
	/// </summary>
	public void Init() {
		facebookIntegrationManager = FacebookIntegrationManager.Instance;
		facebookIntegrationManager.OnFriendChallengedEvent += OnFriendChallenged;
		facebookIntegrationManager.OnChallengeResultSentEvent += OnChallengeResultSent;
		facebookIntegrationManager.OnChallengesRetrievedEvent += HandleChallengeResults;
	}


	

	#region CHALLENGE ACTIONS
	/// <summary>
	/// Leaves challenge null, so the run that follows ends as a new challenge to this user.
	/// </summary>
	public void ChallengeFriend(FBUserDAO user) {
		userToBeat = user;
		SubstractChallengeBet();
		AnalyticsManager.GetInstance().Reset();
		AnalyticsManager.GetInstance().CurrentGameType = AnalyticsManager.GameType.GAMETYPE_FBCHALLENGESTART;
		string eventName = "FbChallengeStart";
		AnalyticsManager.GetInstance().TrackEvent(eventName, null, true);
		StartGame();
	}

	/// <summary>
	/// The accepted request's Score is the value NotifyGameFinished must beat.
	/// </summary>
	public void AcceptChallenge(FBRequestDAO challengeRequest, FBUserDAO friend) {
		
		challenge = challengeRequest;
		userToBeat = friend;
		SubstractChallengeBet();
		AnalyticsManager.GetInstance().Reset();
		AnalyticsManager.GetInstance().CurrentGameType = AnalyticsManager.GameType.GAMETYPE_FBCHALLENGEFINISH;
		string eventName = "FbChallengeFinish";
		AnalyticsManager.GetInstance().TrackEvent(eventName, null, true);
		StartGame();
	}

	public void DeclineChallenge(FBRequestDAO challengeDeclined) {
		PrintLog("Declining challenge...");
		facebookIntegrationManager.DeleteChallenge(challengeDeclined);
		RemoveChallengeFromRecord(challengeDeclined);
		SFChallengeGUIManager.GetInstance().RefreshActualList();
	}

	/// <summary>
	/// Shares the best score first whenever the player is logged in, whatever kind of run ended.
	/// </summary>
	public void NotifyGameFinished(float score) {
		PrintLog("Notify game finished");

		if (FacebookIntegrationManager.Instance.IsLogged())
		{
			FacebookIntegrationManager.Instance.ShareMeScore(SceneAssembler.GetInstance().GetMaxScore());
		}

		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(
			SFGameAnalyticsManager.CoinTransaction.InGame,
			"in_game",
			new Vector3(SceneAssembler.GetInstance().GetScoreScript().Coins,SceneAssembler.GetInstance().GetScoreScript().Bonbons)
			);

		if (userToBeat != null) {
			if (challenge != null) {
				PrintLog("Challenge result");
				// Only a strictly greater score wins, so a tie loses: 1200 against a challenge
				// score of 1200 earns no prize.
				bool resultWon = score > challenge.Score;
				challenge.HasWon = resultWon;
				AnalyticsManager.GetInstance().CurrentGameType = AnalyticsManager.GameType.GAMETYPE_FBCHALLENGEFINISH;
				AnalyticsManager.GetInstance().TrackEventEnd("FbChallengeFinish", AnalyticsManager.GetInstance().ParamsFactory.FbChallengeFinish(resultWon), false, true);
				AnalyticsManager.GetInstance().TrackEventEnd("GameDuration", AnalyticsManager.GetInstance().ParamsFactory.GameDuration(), false, true);
				AnalyticsManager.GetInstance().TrackEventEnd("GameRun", AnalyticsManager.GetInstance().ParamsFactory.GameRun(), false, true);
				AnalyticsManager.GetInstance().TrackEventEnd("GameRunImprovement", AnalyticsManager.GetInstance().ParamsFactory.GameRunImprovement(), false, true);
				if (resultWon) {
					AddChallengePrize();
				}
				facebookIntegrationManager.DeleteChallenge(challenge);
				facebookIntegrationManager.SendChallengeResult(challenge, resultWon);
				ShowChallengeResultDialog(challenge, score);
			}
			else {
				PrintLog("New challenge.");
				AnalyticsManager.GetInstance().CurrentGameType = AnalyticsManager.GameType.GAMETYPE_FBCHALLENGESTART;
				AnalyticsManager.GetInstance().TrackEventEnd("FbChallengeStart", AnalyticsManager.GetInstance().ParamsFactory.FbChallengeStart(), false, true);
				AnalyticsManager.GetInstance().TrackEventEnd("GameDuration", AnalyticsManager.GetInstance().ParamsFactory.GameDuration(), false, true);
				AnalyticsManager.GetInstance().TrackEventEnd("GameRun", AnalyticsManager.GetInstance().ParamsFactory.GameRun(), false, true);
				AnalyticsManager.GetInstance().TrackEventEnd("GameRunImprovement", AnalyticsManager.GetInstance().ParamsFactory.GameRunImprovement(), false, true);
				// The score is sent truncated to an integer, so 1234.9 becomes "1234".
				facebookIntegrationManager.ChallengeFriend(userToBeat, ((int) score).ToString());
				ShowChallengeResultDialog(challenge, score);
			}
		}
		else {
			PrintLog("No challenge");
			//No challenge
			AnalyticsManager.GetInstance().CurrentGameType = AnalyticsManager.GameType.GAMETYPE_DEFAULT;
			AnalyticsManager.GetInstance().TrackEventEnd("GameDuration", AnalyticsManager.GetInstance().ParamsFactory.GameDuration(), false, true);
			AnalyticsManager.GetInstance().TrackEventEnd("GameRun", AnalyticsManager.GetInstance().ParamsFactory.GameRun(), false, true);
			AnalyticsManager.GetInstance().TrackEventEnd("GameRunImprovement", AnalyticsManager.GetInstance().ParamsFactory.GameRunImprovement(), false, true);
		}

		// Clearing both makes the next run a normal game unless a challenge action sets them
		// again.
		userToBeat = null;
		challenge = null;
	}

	/// <summary>
	/// Pays the prize and moves the challenge to finished; this is how a win reported by
	/// HandleChallengeResults, which only files it as opened, gets paid.
	/// </summary>
	public void CollectChallengePrize(FBRequestDAO challenge) {
		PrintLog("Collecting prize...");
		AddChallengePrize();
		AddChallengeFinishedRecord(challenge);
		SFChallengeGUIManager.GetInstance().RefreshActualList();
	}
	#endregion

	#region PRIVATE METHODS

	private void StartGame() {
		// Outside map mode, the current scene is reset in place after saving score and coins; from
		// map mode, the gameplay scene is loaded instead, with missions switched on first.
		if (!MapLevelManager.Instance.modeMap) {
			SceneAssembler.GetInstance().GetScoreScript().SaveScoreAndCollectedCoins();
			PlayerSaveGame.GetInstance().SetStartPlay(true);
			SceneAssembler.GetInstance().ResetScene();
		} else {
			MapLevelManager.Instance.modeMap = false;
			if (PlayerPrefs.GetInt("missions_enabled", 0) != 1) { PlayerPrefs.SetInt("missions_enabled", 1); }
			ChangeSceneManager.Instance.ChangeScene(Constants.Scenes.SCENE_GAME_PLAY, false, true);
		}
	}

	private void OnFriendChallenged(FBRequestDAO request) {
		facebookIntegrationManager.PublishChallengeEvent(request.Recipient, FacebookIntegrationManager.STORY_TYPE.challenge);
		// A challenge this player sent stays in the waiting list until a result for it comes back.
		UpdateWaitingChallengeRecord(request);

	}

	private void OnChallengeResultSent(FBRequestDAO challenge, bool hasWon) {
		facebookIntegrationManager.PublishChallengeEvent(challenge.Sender, hasWon ?
				FacebookIntegrationManager.STORY_TYPE.lose_challenge :
				FacebookIntegrationManager.STORY_TYPE.win_challenge);

		// Won or lost, it is finished: a won challenge was paid in NotifyGameFinished, so its prize
		// is not offered for collection again.
		AddChallengeFinishedRecord(challenge);
	}

	private void HandleChallengeResults() {
		PrintLog("Challenge result handler");
		// Incoming challenges are filed as opened before any results are processed.
		AddPendingChallenges(facebookIntegrationManager.ChallengeList);
		List<FBRequestDAO> results = facebookIntegrationManager.ChallengeResultList;
		foreach (FBRequestDAO result in results) {
			if (result.AssociatedChallenge != null) {
				// The probe carries only the Id, so List.Remove finds a stored entry only if
				// FBRequestDAO's Equals matches on Id.
				RemoveChallengeByID(result.AssociatedChallenge);
			}

			//FBRequestDAO.HasWon hace referencia al destinatario de la petición (result).
			//	Así que si result gana, challenge.Sender ha perdido, por tanto lose.
			if (result.HasWon) {
				PrintLog("Challenge received: challenge lost. Publishing...");
				facebookIntegrationManager.PublishChallengeEvent(result.Sender, FacebookIntegrationManager.STORY_TYPE.lose_challenge);
				AddChallengeFinishedRecord(result);
			}
			else {
				PrintLog("Challenge received: challenge won. Adding prize and publishing...");
				facebookIntegrationManager.PublishChallengeEvent(result.Sender, FacebookIntegrationManager.STORY_TYPE.win_challenge);
				// The prize is not added here; the result waits among opened challenges until
				// CollectChallengePrize pays it and moves it to finished.
				UpdateOpenedChallengeRecord(result);
			}
			facebookIntegrationManager.DeleteChallenge (result);
		}
	}

	private void ShowChallengeResultDialog(FBRequestDAO challenge, float score) {
		lastChallenge = challenge;
		// A null challenge means a new challenge was just sent, so the score is handed over for
		// the new-challenge dialog.
		if (challenge != null) {
			SFChallengeGUIManager.GetInstance().OpenFinishChallengeDialog();
		}
		else {
			SFChallengeGUIManager.GetInstance().Score = score;
			SFChallengeGUIManager.GetInstance().OpenNewChallengeDialog();
		}
	}
	#endregion

	#region CHALLENGE RECORD ACTIONS
	private void SubstractChallengeBet() {
		ModifyMoney (-DEFAULT_BET_AMOUNT);
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(
			SFGameAnalyticsManager.CoinTransaction.FacebookChallenge,
			"challenge_bet",
			new Vector3(DEFAULT_BET_AMOUNT,0)
			);
	}

	private void AddChallengePrize() {
		ModifyMoney (DEFAULT_PRIZE_AMOUNT);
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(
			SFGameAnalyticsManager.CoinTransaction.FacebookChallenge,
			"challenge_won",
			new Vector3(DEFAULT_PRIZE_AMOUNT,0)
			);
	}

	private void ModifyMoney(int quantity) {
		SceneAssembler.GetInstance().AddCoin(0, quantity);
	}

	private void AddPendingChallenges(List<FBRequestDAO> challenges) {
		RestorePurchases();
		foreach (FBRequestDAO challenge in challenges) {
			UpdateOpenedChallengeRecord(challenge);
		}
	}

	/// <summary>
	/// Removing from all three lists before adding keeps each request in at most one list, as
	/// judged by FBRequestDAO's Equals; the same holds for the waiting and finished updates.
	/// </summary>
	private void UpdateOpenedChallengeRecord(FBRequestDAO newChallenge) {
		RestorePurchases();
		RemoveChallengeFromRecord(newChallenge);
		facebookChallengeRecord.openedChallenges.Add(newChallenge);
		dirty = true;
	}

	public List<FBRequestDAO> GetOpenedChallenges() {
		RestorePurchases();
		// Returns the live list, so changes made through it are not marked dirty and are saved
		// only with a later Commit.
		return facebookChallengeRecord.openedChallenges;
	}

	private void UpdateWaitingChallengeRecord(FBRequestDAO newChallenge) {
		RestorePurchases();
		RemoveChallengeFromRecord(newChallenge);
		facebookChallengeRecord.waitingChallenges.Add(newChallenge);
		dirty = true;
	}

	public List<FBRequestDAO> GetWaitingChallenges() {
		RestorePurchases();
		return facebookChallengeRecord.waitingChallenges;
	}

	private void AddChallengeFinishedRecord(FBRequestDAO finishedChallenge) {
		RestorePurchases();
		if (finishedChallenge == null) {
			Debug.LogError("challenge null!!!!!!");
		}
		RemoveChallengeFromRecord(finishedChallenge);
		facebookChallengeRecord.finishedChallenges.Add(finishedChallenge);
		dirty = true;
	}

	public List<FBRequestDAO> GetFinishedChallenges() {
		RestorePurchases();
		return facebookChallengeRecord.finishedChallenges;
	}
	
	private void RemoveChallengeFromRecord(FBRequestDAO challenge) {
		RestorePurchases();
		if (facebookChallengeRecord.waitingChallenges.Remove(challenge)) {
			PrintLog("Challenge removed from waiting");
		}
		if (facebookChallengeRecord.openedChallenges.Remove(challenge)) {
			PrintLog("Challenge removed from opened");
		}
		if (facebookChallengeRecord.finishedChallenges.Remove(challenge)) {
			PrintLog("Challenge removed from finished");
		}
		// Marked dirty even when nothing was removed.
		dirty = true;
	}

	private void RemoveChallengeByID(string id) {
		RestorePurchases();
		FBRequestDAO auxChallenge = new FBRequestDAO();
		auxChallenge.Id = id;
		if (facebookChallengeRecord.waitingChallenges.Remove(auxChallenge)) {
			PrintLog("Challenge removed from waiting");
		}
		if (facebookChallengeRecord.openedChallenges.Remove(auxChallenge)) {
			PrintLog("Challenge removed from opened");
		}
		if (facebookChallengeRecord.finishedChallenges.Remove(auxChallenge)) {
			PrintLog("Challenge removed from finished");
		}
		dirty = true;
	}
	#endregion

	#region DISK OPERATIONS
	/// <summary>
	/// Writes only when a change was made since the last Commit.
	/// </summary>
	public void CommitIfDirty() {
		if(dirty) {
			Commit();
		}
	}
	
	public void Commit() {
		// Before any record method has run, nothing is loaded and nothing is written, so dirty
		// stays as it was.
		if(facebookChallengeRecord != null) {
			DataStore<FacebookChallengeRecord> dataStore = new DataStore<FacebookChallengeRecord>();
			dataStore.Store(facebookChallengeRecord, PATH_CHALLENGES_RECORD);
			dirty = false;
		}
	}
	
	/// <summary>
	/// Loads the record on first use only; every record method calls it first, so
	/// facebookChallengeRecord is never null afterwards. When nothing is stored, an empty record is
	/// created and written at once.
	/// </summary>
	private void RestorePurchases() {
		if(facebookChallengeRecord == null) {
			DataStore<FacebookChallengeRecord> dataStore = new DataStore<FacebookChallengeRecord>();
    		facebookChallengeRecord = dataStore.Retrieve(PATH_CHALLENGES_RECORD);

			if(facebookChallengeRecord == null) {
				PrintLog("No data stored for FacebookChallengeRecord");
				facebookChallengeRecord = new FacebookChallengeRecord();
				dataStore.Store(facebookChallengeRecord, PATH_CHALLENGES_RECORD);
			}
		}
	}
	#endregion

	#region INTERNAL CLASS

	/// <summary>
	/// waitingChallenges holds challenges this player sent, openedChallenges holds incoming
	/// challenges and won results awaiting collection, and finishedChallenges holds settled ones.
	/// </summary>
	public class FacebookChallengeRecord {
		public List<FBRequestDAO> waitingChallenges = new List<FBRequestDAO>();
		public List<FBRequestDAO> openedChallenges = new List<FBRequestDAO>();
		public List<FBRequestDAO> finishedChallenges = new List<FBRequestDAO>();
	}
#endregion

	/// <summary>
	/// The body is empty, so every log message passed here is discarded.
	/// </summary>
	public void PrintLog(string log) {
	}
}
