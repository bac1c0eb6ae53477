using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

/// <summary>
/// Lazily created singleton in front of FacebookIntegration: it hands the calls on to it, listens to
/// its callbacks and raises them as events, keeps the scoreboard of the last scores query and
/// builds the game's challenge requests.
/// </summary>
public class FacebookIntegrationManager : FacebookIntegrationCallBack {

	public enum STORY_TYPE { challenge, win_challenge, lose_challenge }

	private const int DATA_LIMIT = 100;
	private const string LOGGED_PREVIOUSLY_KEY = "facebook_logged_previously";
	private const string INVITE_TITLE = "Come and run!";
	private const string INVITE_MESSAGE = "Can you beat my score?";

	private static FacebookIntegrationManager instance;

	public event Action OnInitEvent;
	public event Action<bool> OnLoggedInEvent;
	public event Action OnLogoutEvent;
	public event Action OnQueryScoresEvent;
	public event Action<FBResult> OnSharedAllEvent;
	public event Action<FBResult> OnInvitedEvent;
	public event Action<FBRequestDAO> OnFriendChallengedEvent;
	public event Action<FBRequestDAO, bool> OnChallengeResultSentEvent;
	public event Action OnChallengesRetrievedEvent;

	/// <summary>
	/// Index and score of the player in the scoreboard (-1 and 0 when not in it).
	/// </summary>
	public int playerPosition = -1;
	public int playerScore;

	private List<FBUserDAO> scoreboard;
	private List<FBRequestDAO> challengeList = new List<FBRequestDAO>();
	private List<FBRequestDAO> challengeResultList = new List<FBRequestDAO>();
	private bool logged;
	private FacebookIntegration registeredWith;

	// Every app request answers through OnChallenged; these say what the next answer is for
	// (neither set: an invitation).
	private FBRequestDAO sentChallenge;
	private FBRequestDAO answeredChallenge;
	private bool answeredChallengeWon;

	public static FacebookIntegrationManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FacebookIntegrationManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// FacebookIntegration.Instance can be replaced; the manager registers with the current one
	/// before each call, so its callbacks come back here.
	/// </summary>
	private FacebookIntegration Integration
	{
		get
		{
			FacebookIntegration current = FacebookIntegration.Instance;
			if (current != registeredWith)
			{
				current.Add(this);
				registeredWith = current;
			}
			return current;
		}
	}

	/// <summary>
	/// Received challenges of the last retrieval.
	/// </summary>
	public List<FBRequestDAO> ChallengeList
	{
		get { return challengeList; }
	}

	/// <summary>
	/// Answers to this player's challenges in the last retrieval.
	/// </summary>
	public List<FBRequestDAO> ChallengeResultList
	{
		get { return challengeResultList; }
	}

	/// <summary>
	/// A player who logged in before is signed in again as soon as the SDK is ready.
	/// </summary>
	public void Init()
	{
		if (Integration.IsInitialized())
		{
			OnInitialized();
		}
		else
		{
			Integration.Init(PlayerLoggedPreviously());
		}
	}

	public void ActivateApp()
	{
		Integration.PublishInstall();
	}

	/// <summary>
	/// Before the SDK is ready this initializes it and then signs in.
	/// </summary>
	public void Login()
	{
		if (Integration.IsInitialized())
		{
			Integration.Login();
		}
		else
		{
			Integration.Init(true);
		}
	}

	public bool IsLogged()
	{
		return Integration.IsLogged();
	}

	public bool PlayerLoggedPreviously()
	{
		return PlayerPrefs.GetInt(LOGGED_PREVIOUSLY_KEY, 0) == 1;
	}

	/// <summary>
	/// Profile, friends, scores (OnQueryScoresEvent) and app requests (OnChallengesRetrievedEvent).
	/// </summary>
	public void LoadFacebookData()
	{
		if (IsLogged())
		{
			FacebookIntegration facebookIntegration = Integration;
			facebookIntegration.RefreshProfile(false);
			// Friends replace the user cache, so the scores are asked for after them.
			facebookIntegration.RefreshFriends(DATA_LIMIT, false);
			facebookIntegration.QueryScores(DATA_LIMIT);
			facebookIntegration.RetrievePendingChallenges(FB.UserId);
		}
	}

	public FBUserDAO GetActualUser()
	{
		return Integration.GetActualUser();
	}

	/// <summary>
	/// The cached user with the same id (score and picture as last loaded), else the user given.
	/// </summary>
	public FBUserDAO GetUserServerInfo(FBUserDAO user)
	{
		FBUserDAO cached = user != null && user.id != null ? Integration.GetUser(user.id) : null;
		return cached != null ? cached : user;
	}

	/// <summary>
	/// Best score first; a copy, so callers may cut it. Null before the first scores query.
	/// </summary>
	public List<FBUserDAO> GetScoreboard()
	{
		return scoreboard != null ? new List<FBUserDAO>(scoreboard) : null;
	}

	/// <summary>
	/// Newest request first.
	/// </summary>
	public int CompareFBRequestDAO(FBRequestDAO a, FBRequestDAO b)
	{
		return b.ParseCreationTime().CompareTo(a.ParseCreationTime());
	}

	public bool CancelledFBResult(FBResult result)
	{
		return Integration.CancelledFBResult(result);
	}

	public void ShareMeScore(int score)
	{
		Integration.ShareMeScore(score);
	}

	public void ShareAll(string textToShare, string pictureUrl, string linkName, string link)
	{
		Integration.ShareAll(textToShare, pictureUrl, linkName, link);
	}

	public void InviteFriends()
	{
		sentChallenge = null;
		answeredChallenge = null;
		Integration.InviteFriends(INVITE_TITLE, INVITE_MESSAGE);
	}

	public string GetFacebookAppLogoUrl()
	{
		return Integration.GetFacebookAppLogoUrl();
	}

	public string GetFacebookAppPageUrl()
	{
		return Integration.GetFacebookAppPageUrl();
	}

	public void DeepLinking()
	{
		Integration.DeepLinking();
	}

	public void DeepLinkingAction(string actionId)
	{
		Integration.DeepLinkingAction(actionId);
	}

	#region CHALLENGES
	/// <summary>
	/// Sends the friend a challenge to beat score; OnFriendChallengedEvent brings it back, filed
	/// under its challenge id, which the friend's answer names.
	/// </summary>
	public void ChallengeFriend(FBUserDAO friend, string score)
	{
		FBUserDAO user = GetActualUser();
		if (friend != null && user != null)
		{
			int challengedScore;
			int.TryParse(score, out challengedScore);
			FBGameChallengeDAO data = new FBGameChallengeDAO(FBGameChallengeDAO.TYPE_CHALLENGE, Guid.NewGuid().ToString("N"),
			                                                 challengedScore, false, user);
			FBRequestDAO challenge = new FBRequestDAO();
			challenge.Id = data.Id;
			challenge.Data = data.ToJson();
			challenge.Sender = user;
			challenge.Recipient = friend;
			challenge.CreatedTime = DateTime.UtcNow.ToString("s") + "+0000";
			challenge.AppId = FB.AppId;

			sentChallenge = challenge;
			answeredChallenge = null;
			Integration.ChallengeFriend(friend, challenge.Data);
		}
	}

	/// <summary>
	/// Tells the challenger whether this player (the one challenged) won; OnChallengeResultSentEvent
	/// follows.
	/// </summary>
	public void SendChallengeResult(FBRequestDAO challenge, bool won)
	{
		FBUserDAO user = GetActualUser();
		if (challenge != null && challenge.Sender != null && user != null)
		{
			FBGameChallengeDAO data = new FBGameChallengeDAO(FBGameChallengeDAO.TYPE_RESULT, challenge.AssociatedChallenge,
			                                                 challenge.Score, won, user);
			sentChallenge = null;
			answeredChallenge = challenge;
			answeredChallengeWon = won;
			Integration.RequestDummy(challenge.Sender, data.ToJson());
		}
	}

	public void DeleteChallenge(FBRequestDAO challenge)
	{
		if (challenge != null)
		{
			Integration.DeletePendingChallenge(challenge.Id);
		}
	}

	/// <summary>
	/// Publishes the Open Graph action named after the story type, with the friend as profile.
	/// </summary>
	public void PublishChallengeEvent(FBUserDAO friend, STORY_TYPE storyType)
	{
		if (friend == null)
		{
			return;
		}
		if (storyType == STORY_TYPE.challenge)
		{
			Integration.PublishChallenge(friend.id, false);
		}
		else if (ConnectionUtils.ThereIsConnection() && GetActualUser() != null)
		{
			// The app's Open Graph namespace, as its deep-link action type names it.
			string actionType = SFFacebookDeepLinking.ACTION_TYPE_PROMOCODE;
			string action = actionType.Substring(0, actionType.IndexOf(':') + 1) + storyType;
			Dictionary<string, string> parameters = new Dictionary<string, string>
			{
				{"profile", friend.id},
				{"game", FB.AppId}
			};
			FB.API(GetActualUser().id + "/" + action, HttpMethod.POST, Integration.PublishChallengeCallback, parameters);
		}
	}
	#endregion

	#region FacebookIntegrationCallBack
	public void OnInitialized()
	{
		if (OnInitEvent != null)
		{
			OnInitEvent();
		}
	}

	/// <summary>
	/// A successful login loads the Facebook data; a failed one after being logged in is a logout.
	/// </summary>
	public void OnLogged(bool isLogged)
	{
		bool wasLogged = logged;
		logged = isLogged;
		if (isLogged)
		{
			PlayerPrefs.SetInt(LOGGED_PREVIOUSLY_KEY, 1);
			PlayerPrefs.Save();
		}
		else
		{
			scoreboard = null;
		}

		if (OnLoggedInEvent != null)
		{
			OnLoggedInEvent(isLogged);
		}

		if (isLogged)
		{
			LoadFacebookData();
		}
		else if (wasLogged && OnLogoutEvent != null)
		{
			OnLogoutEvent();
		}
	}

	public void OnQueryScoreUpdated(Dictionary<string, FBUserDAO> usersUpdatedScore)
	{
		scoreboard = new List<FBUserDAO>(usersUpdatedScore.Values);
		scoreboard.Sort(delegate(FBUserDAO a, FBUserDAO b) { return b.score.CompareTo(a.score); });

		FBUserDAO user = GetActualUser();
		playerPosition = user != null ? scoreboard.FindIndex(delegate(FBUserDAO u) { return u.id == user.id; }) : -1;
		playerScore = playerPosition >= 0 ? scoreboard[playerPosition].score : 0;

		if (OnQueryScoresEvent != null)
		{
			OnQueryScoresEvent();
		}
	}

	/// <summary>
	/// A posted score changes the scoreboard, so it is asked for again.
	/// </summary>
	public void OnShareUserMeScoreCallBack()
	{
		Integration.QueryScores(DATA_LIMIT);
	}

	public void OnSharedAll(FBResult result)
	{
		if (OnSharedAllEvent != null)
		{
			OnSharedAllEvent(result);
		}
	}

	public void OnChallenged(FBResult result)
	{
		FBRequestDAO sent = sentChallenge;
		FBRequestDAO answered = answeredChallenge;
		sentChallenge = null;
		answeredChallenge = null;

		if (sent != null)
		{
			if (OnFriendChallengedEvent != null)
			{
				OnFriendChallengedEvent(sent);
			}
		}
		else if (answered != null)
		{
			if (OnChallengeResultSentEvent != null)
			{
				OnChallengeResultSentEvent(answered, answeredChallengeWon);
			}
		}
		else if (OnInvitedEvent != null)
		{
			OnInvitedEvent(result);
		}
	}

	/// <summary>
	/// Splits the requests into received challenges and answers; other requests (invitations) are
	/// left out.
	/// </summary>
	public void OnChallengesRetrieved(FBResult result, List<FBRequestDAO> requests)
	{
		challengeList = new List<FBRequestDAO>();
		challengeResultList = new List<FBRequestDAO>();
		foreach (FBRequestDAO request in requests)
		{
			if (request.ObjectType == FBGameChallengeDAO.TYPE_CHALLENGE)
			{
				challengeList.Add(request);
			}
			else if (request.ObjectType == FBGameChallengeDAO.TYPE_RESULT)
			{
				challengeResultList.Add(request);
			}
		}

		if (OnChallengesRetrievedEvent != null)
		{
			OnChallengesRetrievedEvent();
		}
	}

	public void OnMyPictureCallback(Texture texture) {}
	public void OnHideUnityCallBack(bool isGameShown) {}
	public void OnFriends(Dictionary<string, FBUserDAO> friends) {}
	public void OnFriendTexture(FBUserDAO friend) {}
	public void OnUserUpdate(FBUserDAO user) {}
	public void OnQueryMeScoreUpdated(FBUserDAO meUser) {}
	public void OnChallengeDeleted(FBResult result) {}
	public void OnLikesRetrieved(FBResult result, List<object> likes) {}
	public void OnPageLikeRetrieved(FBResult result, object page, bool liked) {}
	public void OnDeepLinking(FBResult result) {}
	public void OnDeepLinkingActionObject(FBResult result) {}
	#endregion
}
