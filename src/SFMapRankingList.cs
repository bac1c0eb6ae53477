/*
 * Ranking list for the map built on ShowGenericList. With scoreboard data, GetList trims it to 50
 * entries and InitWidget fills one row per user, highlighting the logged user. Without data,
 * ShowNoDataWidget builds rows for the fixed players in Constants, with the player inserted at the
 * place their best score earns. Either path stores scrollPlayerPosition, a 0 to 1 fraction that
 * RepositionNow uses to drag the scroll view toward the player's row. Once scores arrive after
 * login, the fake rows are destroyed and the list is rebuilt from real data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SFMapRankingList : ShowGenericList<FBUserDAO>
{						
	private const string ROW_NAME           = "InviteButton";
	private const string PHOTO_NAME         = "Texture";
	private const string POINTS_LABEL_NAME  = "PointsLabel";
	private const string POSITION_LABEL_NAME = "OrderLabel";
	private const string NAME_LABEL_NAME    = "NameLabel";
	private const string INVITE_BUTTON_NAME = "InviteButton";

	/// <summary>
	/// Rank counter for rows; GetList resets it to 0 and InitWidget increments it before labelling,
	/// so the first row reads 1.
	/// </summary>
	private int position;

	public bool         showInviteButton;
    public GameObject   noDataMessage;

	/// <summary>
	/// Photos for the fake ranking: entry 0 is the player's, and entry i + 1 belongs to fake player
	/// i.
	/// </summary>
	public Texture[] userTextures = null;
	/// <summary>
	/// Rows created by ShowNoDataWidget, kept so DeleteFakeRankingUsers can remove them.
	/// </summary>
	public GameObject[] fakeRankingUsers = null;

	/// <summary>
	/// Vertical drag amount from 0 to 1 for RepositionNow; 0 means no scrolling.
	/// </summary>
	private float scrollPlayerPosition;

	/**
     * Called when the object is enabled.
     */
	public void OnEnable()
	{
		// No connection or an inactive object drops old rows before InitList; position itself is
		// reset in GetList.
		if (!ConnectionUtils.ThereIsConnection() || !gameObject.activeSelf)
		{
			SetInitialized(false);
			for (int i = 0; i < transform.childCount; ++i)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}
		InitList();
	}

	public override void InitWidget(GameObject widget, FBUserDAO dao)
	{
		if (widget != null && dao != null)
		{
			position++;
			ParentStretch(widget, widget.transform.parent.gameObject);
			SFChallengeActions  challengeButton = ObjectFinder.Find<SFChallengeActions>(widget, ROW_NAME);
			
			bool isLoggedUser = false;
			try{
				string  loggedUserId = FacebookIntegrationManager.Instance.GetActualUser().id;
				isLoggedUser = dao.id.Equals(loggedUserId);
			}catch(Exception ex){
				Debug.Log(ex);		
			}
			
			UILabel     positionLabel   = ObjectFinder.Find<UILabel> (widget, POSITION_LABEL_NAME);
			UILabel     usernameLabel   = ObjectFinder.Find<UILabel> (widget, NAME_LABEL_NAME);
			UILabel     pointsLabel     = ObjectFinder.Find<UILabel> (widget, POINTS_LABEL_NAME);
			UITexture   photoTexture    = ObjectFinder.Find<UITexture>(widget, PHOTO_NAME);
			ZalsaVelUIButton  inviteButton    = ObjectFinder.Find<ZalsaVelUIButton>(widget, INVITE_BUTTON_NAME);
			
			if (challengeButton != null){
				challengeButton.User = dao;
			}
			
			if (positionLabel != null){
				positionLabel.text = position.ToString();
			}
			
			if (usernameLabel != null){
				usernameLabel.text = dao.name;
			}
			
			if (pointsLabel != null){
				pointsLabel.text = dao.score.ToString();
			}
			
			if (photoTexture != null){
				dao.AddPictureUpdateCallback(photoTexture);
			}
			
			if (inviteButton != null){
				inviteButton.gameObject.SetActive(showInviteButton && !isLoggedUser);
			}
			
			
			// Gives the logged user's row and photo frame the same colour as the player row in
			// CustomRowToUser, and activates its SimpleActivate.
			if (isLoggedUser)
			{
				widget.GetComponent<UISprite>().color = Constants.COLORS[11];
				photoTexture.transform.parent.GetComponent<UISprite>().color = Constants.COLORS[11];
				widget.GetComponent<SimpleActivate>().Activate();
			}
		}
	}
	
	public override FBUserDAO[] GetList()
	{
		FBUserDAO[] users = null;
		position = 0;
		
		try{
			List<FBUserDAO> scores = FacebookIntegrationManager.Instance.GetScoreboard();
			
			if (scores!=null)
			{
				if (scores.Count>50)
				{
					// RemoveRange trims the list object returned by GetScoreboard itself, keeping
					// the first 50 entries.
					scores.RemoveRange(50, scores.Count-50);
				}
				
				if (scores != null)
				{
					if (scores.Count <= 5)
					{
						scrollPlayerPosition = 0f;
					}
					else
					{
						// With playerPosition 9 and 40 entries this gives 0.25; lists of 5 or
						// fewer stay at 0 and are not scrolled.
						scrollPlayerPosition = (float)(FacebookIntegrationManager.Instance.playerPosition+1)/(float)scores.Count;
					}
				}
				
				users = scores.ToArray();
			}
		}catch(Exception ex){
			Debug.Log(ex);
		}
		
		return users;
	}
	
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
		int fakePlayersLength = Constants.FAKE_PLAYERS.Length;
		
		// Logs and builds nothing if there are fewer textures than fake players.
		if (userTextures.Length < fakePlayersLength)
		{
			Debug.LogError(name + ", SFRankingList component: userTextures.Length " + userTextures.Length + " < fakePlayersLength " + fakePlayersLength);
			return;
		}
		
		int playerRankingPosition = GetPlayerPositionInRanking();
		
		// With 9 fake players and the player at index 4, the fraction is 5 / 10 = 0.5.
		scrollPlayerPosition = ((float)(playerRankingPosition+1)) / ((float)(fakePlayersLength+1));
		
		fakeRankingUsers = new GameObject[fakePlayersLength+1];
		
		// Inclusive bound: one row per fake player plus one row for the player.
		for (int i = 0; i <= fakePlayersLength; i++)
		{
			GameObject ranking_element = (GameObject) Instantiate(rowToInstantiate, transform.position, transform.rotation);
			fakeRankingUsers[i] = ranking_element;
			ranking_element.transform.parent = this.transform;
			
			CustomRowToUser (i, playerRankingPosition, ranking_element);
		}
		
		// Reposition AddRow
		if (reposition)
			Invoke ("RepositionNow", repositionTime);
	}
	
	/// <summary>
	/// Returns the 0-based row index for the player among the fake scores, which the comparisons
	/// treat as ordered from highest at index 0 downward. A score below the lowest gives the last
	/// row, a score above the highest keeps 0, and otherwise a halving search runs. Example with
	/// scores 1000, 800, 600, 400, 200 and a best of 500: the search starts at 2 (600), 500 is
	/// lower so it steps 1 to 3 (400), 500 is higher and the step halves to 0, so 3 is returned.
	/// </summary>
	private int GetPlayerPositionInRanking()
	{
		int maxScore = SceneAssembler.GetInstance().GetMaxScore();
		
		int guesPos = 0;
		
		// If the player has a really bad score and he is at last pos in local ranking
		if (maxScore < Constants.FAKE_PLAYERS_SCORES[Constants.FAKE_PLAYERS_SCORES.Length - 1])
		{
			guesPos = Constants.FAKE_PLAYERS_SCORES.Length;
		}
		// If the player has a really good score and he is at first pos in local ranking
		else if (maxScore <= Constants.FAKE_PLAYERS_SCORES[0])
		{
			// Binary search
			int base_ = Constants.FAKE_PLAYERS_SCORES.Length / 2;
			guesPos = base_;
			int nextGuesPos = 0;

			while (true)
			{
				if (maxScore > Constants.FAKE_PLAYERS_SCORES[guesPos])
				{
					// It means to move forward
					base_ = base_ / 2;
					nextGuesPos = guesPos - base_;
					// If it hasn't advanced
					if (nextGuesPos == guesPos)
					{
						// Halved steps can stop below scores the player still reaches or ties; it moves up past them.
						while (guesPos > 0 && maxScore >= Constants.FAKE_PLAYERS_SCORES[guesPos - 1]) guesPos--;
						break;
					}
					else
					{
						guesPos = nextGuesPos;
					}
				}
				else if (maxScore < Constants.FAKE_PLAYERS_SCORES[guesPos])
				{
					// It means to move backward
					base_ = base_ / 2;
					nextGuesPos = guesPos + base_;
					// If it hasn't moved back
					if (nextGuesPos == guesPos)
					{
						// The step is used up while the player is still below this score, so the
						// player goes one row lower.
						guesPos++;
						break;
					}
					else
					{
						guesPos = nextGuesPos;
					}
				}
				else
				{
					// An exact tie places the player at that index, above the fake player with the
					// same score.
					break;
				}
			}
		}
		
		return guesPos;
	}
	
	private void CustomRowToUser (int rankingPositionIndex, int playerRankingPosition, GameObject ranking_element)
	{
		// Scale to parent
		ParentStretch(ranking_element, ranking_element.transform.parent.gameObject);
		
		UILabel     positionLabel   = ObjectFinder.Find<UILabel> (ranking_element, POSITION_LABEL_NAME);
		UILabel     usernameLabel   = ObjectFinder.Find<UILabel> (ranking_element, NAME_LABEL_NAME);
		UILabel     pointsLabel     = ObjectFinder.Find<UILabel> (ranking_element, POINTS_LABEL_NAME);
		UITexture   photoTexture    = ObjectFinder.Find<UITexture>(ranking_element, PHOTO_NAME);
		ZalsaVelUIButton  inviteButton    = ObjectFinder.Find<ZalsaVelUIButton>(ranking_element, INVITE_BUTTON_NAME);
		
		inviteButton.gameObject.SetActive(false);
		
		positionLabel.text = (rankingPositionIndex+1).ToString();
		
		// Rows above the player show fake player i and rows below show fake player i - 1, shifted
		// by the inserted row; photos are offset by one because userTextures[0] is the player's.
		if (rankingPositionIndex < playerRankingPosition)
		{
			usernameLabel.text = Constants.FAKE_PLAYERS[rankingPositionIndex];
			pointsLabel.text = Constants.FAKE_PLAYERS_SCORES[rankingPositionIndex].ToString();
			photoTexture.mainTexture = userTextures[rankingPositionIndex+1];
		}
		else if (rankingPositionIndex > playerRankingPosition)
		{
			usernameLabel.text = Constants.FAKE_PLAYERS[rankingPositionIndex-1];
			pointsLabel.text = Constants.FAKE_PLAYERS_SCORES[rankingPositionIndex-1].ToString();
			photoTexture.mainTexture = userTextures[rankingPositionIndex];
		}
		else
		{
			// The player's own row shows the best score and gets the highlight colour.
			usernameLabel.text = "Player";
			pointsLabel.text = SceneAssembler.GetInstance().GetMaxScore().ToString();
			photoTexture.mainTexture = userTextures[0];
			ranking_element.GetComponent<UISprite>().color = Constants.COLORS[11];
			photoTexture.transform.parent.GetComponent<UISprite>().color = Constants.COLORS[11];
			ranking_element.GetComponent<SimpleActivate>().Activate();
		}
	}
	
	public override void NoShowDataWidget()
	{
		if (noDataWidget != null)
		{
			noDataWidget.SetActive(false);
		}
	}
	
	public override void NoDataWidgetAction()
	{
		FacebookIntegrationManager.Instance.OnLoggedInEvent += TrackLogin;
		FacebookIntegrationManager.Instance.OnQueryScoresEvent += FBLeaderboardReceived;
		FacebookIntegrationManager.Instance.Login();
	}

	public void TrackLogin(bool logged)
	{
		FacebookIntegrationManager.Instance.OnLoggedInEvent -= TrackLogin;
		if (logged){
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackFacebookSignIn();
		}
	}
	
	public void FBLeaderboardReceived()
	{
		FacebookIntegrationManager.Instance.OnQueryScoresEvent -= FBLeaderboardReceived;
		try{
			// Fake rows are removed before the rebuild so they do not remain beside the real rows.
			DeleteFakeRankingUsers();
			SetInitialized(false);
			InitList();
		}catch(Exception ex){
			Debug.Log(ex.ToString());		
		}
	}

	public void DeleteFakeRankingUsers ()
	{
		for (int i = 0; i < fakeRankingUsers.Length; i++)
		{
			Destroy (fakeRankingUsers[i]);
		}
	}

	public override void RepositionNow ()
	{
		UITable _table = (UITable) this.GetComponent<UITable>();
		
		if (_table != null)
		{
			_table.repositionNow = true;
			
			float scrollValue = scrollPlayerPosition;
			
			// A fraction of 0 leaves the scroll position alone; otherwise it is clamped to 0..1
			// and applied vertically.
			if (scrollValue != 0f)
			{
				this.GetComponent<UIScrollView>().SetDragAmount(0f, Mathf.Clamp01(scrollValue), false);
			}
		}
	}
}
