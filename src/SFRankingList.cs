/*
 * Fills a ranking list with rows that show each user's rank, name, score and picture, taken either
 * from the Facebook scoreboard or, without it, from a built-in table of fake players with the
 * local player slotted in by best score. GetList fetches and trims the scoreboard and resets the
 * rank counter, and InitWidget fills one row from a user, numbering rows from that counter.
 * ShowNoDataWidget instead builds the fake rows itself and picks one of four score headers.
 * NoDataWidgetAction starts a Facebook login whose score callback tears the fake rows down and
 * rebuilds the list. GetList and ShowNoDataWidget each store a scroll fraction that RepositionNow
 * later uses to scroll toward the player's row.
 */
using UnityEngine;
using System.Collections.Generic;

public class SFRankingList : ShowGenericList<FBUserDAO> {

	private const string ROW_NAME = "InviteButton";
	private const string PHOTO_NAME = "Texture";
	private const string POINTS_LABEL_NAME = "PointsLabel";
	private const string POSITION_LABEL_NAME = "OrderLabel";
	private const string NAME_LABEL_NAME = "NameLabel";
	private const string INVITE_BUTTON_NAME = "InviteButton";
	
	/// <summary>
	/// 1-based rank shown on each row, incremented once per widget set up in InitWidget.
	/// </summary>
	private int position = 0;
	
	// show invite button in case it is true
	public bool showInviteButton;
	public GameObject noDataMessage;
	/// <summary>
	/// Index 0 is the player's picture in the fake ranking, and fake player k uses index k + 1.
	/// </summary>
	public Texture[] userTextures;
	public GameObject smallScoreHeader;
	public GameObject largeScoreHeader;
	public GameObject smallMaxScoreHeader;
	public GameObject largeMaxScoreHeader;
	/// <summary>
	/// Rows built by ShowNoDataWidget, one more than the fake player count; DeleteFakeRankingUsers
	/// destroys them.
	/// </summary>
	public GameObject[] fakeRankingUsers;
	/// <summary>
	/// Set by GetList or ShowNoDataWidget and used by RepositionNow.
	/// </summary>
	private float scrollPlayerPosition;

	public void OnEnable()
	{
		// Offline or inactive, the list is marked uninitialised before InitList runs.
		if (!ConnectionUtils.ThereIsConnection() || !this.gameObject.activeSelf) {
			SetInitialized(false);
			for (int i = 0; i < transform.childCount; ++i) {
				Destroy(transform.GetChild(i).gameObject);
			}
		}
		// InitList runs on every enable, whether or not the reset above happened.
		InitList();
	}

	public override void InitWidget(GameObject widget, FBUserDAO dao)
	{
		if(widget != null && dao != null)
		{
			// Incremented before filling, so the first row shows 1.
			position++;
			
			ParentStretch(widget, widget.transform.parent.gameObject);
			
			// identify and reference any children (pictures, buttons, fields)
			SFChallengeActions inviteAction = ObjectFinder.Find<SFChallengeActions>(widget, INVITE_BUTTON_NAME);
			
			bool isPlayer = false;
			// Any failure reading the current user leaves isPlayer false, so the row is shown as
			// someone else's.
			try {
				string userId = FacebookIntegrationManager.Instance.GetActualUser().id;
				
				isPlayer = dao.id.Equals(userId);
			} catch (System.Exception e) {
				Debug.Log(e);
			}

			UILabel position_label = ObjectFinder.Find<UILabel>(widget, POSITION_LABEL_NAME);
			UILabel name_label = ObjectFinder.Find<UILabel>(widget, NAME_LABEL_NAME);
			UILabel points_label = ObjectFinder.Find<UILabel>(widget, POINTS_LABEL_NAME);
			UITexture texture = ObjectFinder.Find<UITexture>(widget, PHOTO_NAME);
			ZalsaVelUIButton send_challenge_button = ObjectFinder.Find<ZalsaVelUIButton>(widget, INVITE_BUTTON_NAME);

			// Each child is optional: a missing label, picture or button is skipped.
			if (inviteAction != null) {
				inviteAction.User = dao;
			}
			if (position_label != null) {
				position_label.text = position.ToString();
			}
			if (name_label != null) {
				name_label.text = dao.name;
			}
			if (points_label != null) {
				points_label.text = dao.score.ToString();
			}
			
			if (texture != null) {
				// The picture is set through a callback on the user entry rather than assigned
				// here.
				dao.AddPictureUpdateCallback(texture);	
			}

			if(send_challenge_button != null) {
				// Players cannot challenge themselves, so their own row never shows the invite
				// button.
				send_challenge_button.gameObject.SetActive((showInviteButton && !isPlayer));
			}

			//highlight actual scoreboard user
			if (isPlayer)
			{	
				widget.GetComponent<UISprite>().color = Constants.COLORS[Constants.COLOR_LIGHT_GRAY_SCOREBOARD];
				texture.transform.parent.GetComponent<UISprite>().color = Constants.COLORS[Constants.COLOR_LIGHT_GRAY_SCOREBOARD];
				widget.GetComponent<SimpleActivate>().Activate();
			}
		}
	}
	
	public override FBUserDAO[] GetList()
	{
		// Null is returned when the scoreboard is null or reading it throws.
		FBUserDAO[] result = null;
		// Rank numbering restarts here, so rows filled after this call count from 1 again.
		position = 0;
		
		try {		
			List<FBUserDAO> scoreboard = FacebookIntegrationManager.Instance.GetScoreboard();
	
			if(scoreboard != null)
			{
				// Above 50 entries only the first 49 are kept, e.g. 60 entries: RemoveRange(49,
				// 11) leaves 49.
				if (scoreboard.Count > 50)
					scoreboard.RemoveRange(49, scoreboard.Count - 49);
				
				if (scoreboard != null) {
					// Zero means no scroll in RepositionNow. Otherwise this is a 0..1 fraction,
					// e.g. playerPosition 9 of 20 rows gives (9 + 1) / 20 = 0.5.
					if(scoreboard.Count <= 5) {
						scrollPlayerPosition = 0;
					} else {
						scrollPlayerPosition = (FacebookIntegrationManager.Instance.playerPosition + 1.0f) / scoreboard.Count;
					}
				}
				result = scoreboard.ToArray();
			}
		} catch(System.Exception e) {
			Debug.Log(e);
		}
		
		return result;
	}

	/// <summary>
	/// No per-row listeners: both listener getters return null for every user.
	/// </summary>
	public override EventDelegate GetUpdateLogicListener(FBUserDAO dao)
	{
		return null;
	}

	public override EventDelegate GetUpdateGraphicsListener(GameObject _widgetGameObject, FBUserDAO dao)
	{
		return null;
	}

	public override void ShowNoDataWidget()
	{
		bool isLogged = FacebookIntegrationManager.Instance.IsLogged();
		bool prevLogged = FacebookIntegrationManager.Instance.PlayerLoggedPreviously();
		// The Facebook leaderboard counts as visible only when the player is logged in now and was
		// logged in before; then noDataWidget is hidden and noDataMessage is shown.
		bool isFBLeaderboardVisible = isLogged && prevLogged;

		noDataWidget.SetActive(!isFBLeaderboardVisible);

		if (noDataMessage != null) {
			noDataMessage.SetActive(isFBLeaderboardVisible);
		}

		SceneAssembler sa = SceneAssembler.GetInstance ();
		bool isNewMaxScore = false;
		// A lastMaxScore of -1 means no earlier best was recorded this session, so the stored max
		// score is compared instead.
		if (sa.lastMaxScore == -1)
		{
			isNewMaxScore = sa.GetScoreScript().ScoreValue > sa.GetMaxScore();
		}
		else
		{
			isNewMaxScore = sa.GetScoreScript().ScoreValue > sa.lastMaxScore;
		}

		// Large headers go with the visible Facebook leaderboard and small ones without it; the
		// max variant marks a score that beats the best.
		if (isFBLeaderboardVisible) {
			if (isNewMaxScore) {
				largeMaxScoreHeader.SetActive(true);
			} else {
				largeScoreHeader.SetActive(true);
			}
		} else {
			if (isNewMaxScore) {
				smallMaxScoreHeader.SetActive(true);
			} else {
				smallScoreHeader.SetActive(true);
			}
		}

		// The fake ranking is built whether or not the Facebook leaderboard counts as visible; too
		// few textures stops here after the header is set, so no fake rows are built.
		int fakePlayersLength = Constants.FAKE_PLAYERS.Length;
		if (userTextures.Length < fakePlayersLength) {
			Debug.LogError(this.name+", SFRankingList component: userTextures.Length "+userTextures.Length+" < fakePlayersLength "+fakePlayersLength);
			return;
		}

		int rankingPlayerPosition = GetPlayerPositionInRanking ();
		// Rows number fake count + 1, so the fraction is rank over rows: the player at index 2
		// among 4 fakes gives 3 / 5 = 0.6.
		scrollPlayerPosition = ((float)(rankingPlayerPosition + 1)) / (fakePlayersLength + 1.0f);
		GameObject gameObject;
		// Here i is the row's 0-based rank; CustomRowToUser decides whether that row holds the
		// player or a fake.
		fakeRankingUsers = new GameObject[fakePlayersLength + 1];
		for (int i = 0; i <= fakePlayersLength; i++) {
			gameObject = (GameObject) Instantiate(rowToInstantiate, transform.position, transform.rotation);
			fakeRankingUsers[i] = gameObject;
			gameObject.transform.parent = this.transform;
			CustomRowToUser(i, rankingPlayerPosition, gameObject);
		}
		
		if(reposition)
		{
			// Repositioning waits repositionTime seconds, invoked by method name.
			Invoke("RepositionNow", repositionTime);
		}
	}
		
	/// <summary>
	/// Returns the 0-based row where the player's best score goes among the fake scores, which the
	/// search treats as highest first, since beating score i moves it to lower indices. Below the
	/// last score gives Length, above the first gives 0, and a tie takes the tied fake's index.
	/// E.g. scores {100, 80, 60, 40} and best 70: i starts at 2, 70 &gt; 60 steps to 1, then 70
	/// &lt; 80 halves the step to 0, so i becomes 2, which is rank 3.
	/// </summary>
	private int GetPlayerPositionInRanking( )
	{
		int maxScore = SceneAssembler.GetInstance ().GetMaxScore ();
		int i = 0;
		if (maxScore < Constants.FAKE_PLAYERS_SCORES [Constants.FAKE_PLAYERS_SCORES.Length - 1]) {
			i = Constants.FAKE_PLAYERS_SCORES.Length;
		} else if (maxScore <= Constants.FAKE_PLAYERS_SCORES [0]) {
			int iChange = Constants.FAKE_PLAYERS_SCORES.Length / 2;
			i = iChange;
			int iAux = 0;
			while (true) {
				if (maxScore > Constants.FAKE_PLAYERS_SCORES [i]) {
					iChange = iChange / 2;
					iAux = i - iChange;
					if ( iAux == i) {
						// Halved steps can stop below scores the player still reaches or ties; it moves up past them.
						while (i > 0 && maxScore >= Constants.FAKE_PLAYERS_SCORES [i - 1]) i--;
						break;
					}
					i = iAux;
				} else if (maxScore < Constants.FAKE_PLAYERS_SCORES [i]) {
					iChange = iChange / 2;
					iAux = i + iChange;
					if (iAux == i) {
						i++;
						break;
					}
					i = iAux;
				} else {
					break;
				} 
			}
		}
		return i;
	}

	/// <summary>
	/// A row index below the player's shows the fake at the same index, and one above it shows the
	/// fake one index earlier, since the player's row takes a slot; an equal index fills the
	/// player's own row with best score and highlight. Textures are offset by one because index 0
	/// is the player's.
	/// </summary>
	private void CustomRowToUser( int rankingPositionIndex, int playerRankingPosition, GameObject ranking_element)
	{
		
		ParentStretch(ranking_element, ranking_element.transform.parent.gameObject);
		
		// identify and reference any children (pictures, buttons, fields)
		UILabel position_label = ObjectFinder.Find<UILabel>(ranking_element, POSITION_LABEL_NAME);
		UILabel name_label = ObjectFinder.Find<UILabel>(ranking_element, NAME_LABEL_NAME);
		UILabel points_label = ObjectFinder.Find<UILabel>(ranking_element, POINTS_LABEL_NAME);
		UITexture texture = ObjectFinder.Find<UITexture>(ranking_element, PHOTO_NAME);
		ZalsaVelUIButton send_challenge_button = ObjectFinder.Find<ZalsaVelUIButton>(ranking_element, INVITE_BUTTON_NAME);


		// Fake rows never offer a challenge.
		send_challenge_button.gameObject.SetActive(false);
		position_label.text = (rankingPositionIndex + 1).ToString();
		if(rankingPositionIndex < playerRankingPosition) {
			name_label.text = Constants.FAKE_PLAYERS[rankingPositionIndex];
			points_label.text = Constants.FAKE_PLAYERS_SCORES[rankingPositionIndex].ToString();
			texture.mainTexture = userTextures[rankingPositionIndex + 1];
		} else if(rankingPositionIndex > playerRankingPosition) {
			name_label.text = Constants.FAKE_PLAYERS[rankingPositionIndex - 1];
			points_label.text = Constants.FAKE_PLAYERS_SCORES[rankingPositionIndex - 1].ToString();
			texture.mainTexture = userTextures[rankingPositionIndex];
		} else {
			name_label.text = "Player";
			points_label.text = SceneAssembler.GetInstance().GetMaxScore().ToString();
			texture.mainTexture = userTextures[0];
			ranking_element.GetComponent<UISprite>().color = Constants.COLORS[Constants.COLOR_LIGHT_GRAY_SCOREBOARD];
			texture.transform.parent.GetComponent<UISprite>().color = Constants.COLORS[Constants.COLOR_LIGHT_GRAY_SCOREBOARD];
			ranking_element.GetComponent<SimpleActivate>().Activate();
		}
	}

	/// <summary>
	/// With Facebook data, the max-score header also needs this run to reach the score Facebook
	/// holds for the player.
	/// </summary>
	public override void NoShowDataWidget()
	{
		if (noDataWidget != null) {
			noDataWidget.SetActive(false);
		}

		SceneAssembler sa = SceneAssembler.GetInstance ();
		bool isNewMaxScore = false;
		if (sa.lastMaxScore == -1)
		{
			isNewMaxScore = sa.GetScoreScript().ScoreValue > sa.GetMaxScore();
		}
		else
		{
			isNewMaxScore = sa.GetScoreScript().ScoreValue > sa.lastMaxScore;
		}

		// A new best must also reach the score Facebook holds for the player, e.g. 120 this run
		// against a Facebook 150 shows the plain header.
		if (isNewMaxScore) {
			isNewMaxScore = sa.GetScoreScript().ScoreValue >= FacebookIntegrationManager.Instance.playerScore;
		}

		if (isNewMaxScore) {
			largeMaxScoreHeader.SetActive (true);
		} else {
			largeScoreHeader.SetActive (true);
		}
	}
	
	/// <summary>
	/// Both handlers are subscribed before Login so neither callback is missed.
	/// </summary>
	public override void NoDataWidgetAction()
	{
		FacebookIntegrationManager.Instance.OnLoggedInEvent += TrackLogin;
		FacebookIntegrationManager.Instance.OnQueryScoresEvent += FBLeaderboardReceived;
		FacebookIntegrationManager.Instance.Login();
	}

	public void TrackLogin(bool logged)
	{
		// Unsubscribes first so each login attempt is handled once.
		FacebookIntegrationManager.Instance.OnLoggedInEvent -= TrackLogin;
		// Sign-in is tracked for analytics only when login succeeded.
		if(logged)
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackFacebookSignIn();
	}

	public void FBLeaderboardReceived()
	{
		// Unsubscribed first, as in TrackLogin, so one score query rebuilds the list once.
		FacebookIntegrationManager.Instance.OnQueryScoresEvent -= FBLeaderboardReceived;
		try{
			// Fake rows and all four score headers are cleared, then the list is marked
			// uninitialised and rebuilt; any exception is only logged.
			DeleteFakeRankingUsers();
			smallScoreHeader.SetActive(false);
			largeScoreHeader.SetActive(false);
			smallMaxScoreHeader.SetActive(false);
			largeMaxScoreHeader.SetActive(false);
			SetInitialized(false);
			InitList();
		} catch(System.Exception e) {
			Debug.Log(e.ToString());
		}
	}

	public void DeleteFakeRankingUsers( )
	{

		// Destroys the row GameObjects; the array itself is not cleared or replaced here.
		for (int i=0; i < fakeRankingUsers.Length; i++) {
			Destroy(fakeRankingUsers[i]);
		}
	}

	public override void RepositionNow()
	{
		UITable utable = GetComponent<UITable>();
		if(utable != null)
		{
			// Table layout is requested before the scroll, and neither happens without a UITable.
			utable.repositionNow=true;
			// Zero keeps the current scroll.
			if (scrollPlayerPosition != 0) {
				// Clamp01 keeps the fraction in 0..1, e.g. GetList's formula with playerPosition
				// 49 on 49 rows gives 50 / 49, which becomes 1.
				GetComponent<UIScrollView>().SetDragAmount(0.0f , Mathf.Clamp01( scrollPlayerPosition), false);
			}
		}
	}

	
}
