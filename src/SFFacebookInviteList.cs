/*
 * Paged, searchable list of Facebook scoreboard entries built on ShowGenericList, with one row per
 * user showing rank, name, score and photo, plus an optional invite button. GetList filters the
 * scoreboard by the search label, slices out the current page and updates the page navigation.
 * InitWidget then fills each row and advances the running position counter used for the rank
 * label. Page changes, searches and a freshly received leaderboard reset position to the page's
 * first rank and rebuild the rows through RefreshList. With no data the list hides itself and
 * shows either the login widget or a no-data message.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SFFacebookInviteList : ShowGenericList<FBUserDAO>{
						
	private const string ROW_NAME           = "InviteButton";
	private const string PHOTO_NAME         = "Texture";
	private const string POINTS_LABEL_NAME  = "PointsLabel";
	private const string POSITION_LABEL_NAME = "OrderLabel";
	private const string NAME_LABEL_NAME    = "NameLabel";
	private const string INVITE_BUTTON_NAME = "InviteButton";

	/// <summary>
	/// Rank of the last filled row; it is set to currentPage * usersPerPage before a rebuild and
	/// incremented once per row.
	/// </summary>
	private int position;

    public bool         showInviteButton;
    public UILabel      searchText;
    public GameObject   navigationContainer;

    private int         currentPage;

    public GameObject   noDataMessage;

    /// <summary>
    /// Rows per page; also the match count at which navigation appears.
    /// </summary>
    public int          usersPerPage = 20;

	/**
     * Called when the object is enabled.
     */
	public void OnEnable()
    {
		// Without a connection, or if the object was inactive, old rows are dropped so InitList
		// rebuilds from scratch.
		if (!ConnectionUtils.ThereIsConnection() || !gameObject.activeSelf)
        {
			position = currentPage * usersPerPage;
			SetInitialized(false);
			for (int i = 0; i < transform.childCount; ++i) {
				Destroy(transform.GetChild(i).gameObject);
			}
		}

        if (noDataWidget != null)
        {
            noDataWidget.SetActive(false);
            // Reverses ShowNoDataWidget, which deactivates this object.
            gameObject.SetActive(true);
        }
		InitList();
	}

    public override void InitWidget(GameObject widget, FBUserDAO dao)
    {
        if (widget != null && dao != null)
        {
			// Incremented before use, so with 20 per page the first row of page 2 reads 21.
			position++;
            ParentStretch(widget, widget.transform.parent.gameObject);
            SFChallengeActions  challengeButton = ObjectFinder.Find<SFChallengeActions>(widget, ROW_NAME);
			
			bool isLoggedUser = false;
			// If there is no current user or an id is null, the exception is only logged and the
			// row counts as not the logged user.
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
				// The invite button shows only when enabled and the row belongs to someone other
				// than the logged user.
				inviteButton.gameObject.SetActive(showInviteButton && !isLoggedUser);
			}
        }
    }

    public override FBUserDAO[] GetList()
    {
        FBUserDAO[] users = null;
		
		try{
			List<FBUserDAO> scores = FacebookIntegrationManager.Instance.GetScoreboard();
            if (scores != null){

                string filter = null;
                if (searchText != null && !string.IsNullOrEmpty(searchText.text)){
                    filter = searchText.text;
                }

                List<FBUserDAO> filterScores = new List<FBUserDAO>();

                for (int i = 0; i < scores.Count; ++i){
                    FBUserDAO score = scores[i];
                    // Case-insensitive substring match on the name; an empty search keeps every
                    // entry.
                    if (string.IsNullOrEmpty(filter) || score.name.ToLower().Contains(filter.ToLower())){
                        filterScores.Add(score);
                    }
                }

                int startIndex = currentPage * usersPerPage;

                // Example: 45 matches at 20 per page on page 2 gives startIndex 40 and an array of
                // 5, holding entries 40 to 44. If startIndex lies past the end the size is
                // negative, the allocation throws, the catch logs it and null is returned without
                // updating navigation.
                users = new FBUserDAO[Mathf.Min(usersPerPage, filterScores.Count - startIndex)];

                for (int i = 0; i < users.Length; ++i){
                    int index = startIndex + i;
                    if (index < filterScores.Count){
                        users[i] = filterScores[index];
                    }
                }

                InitNavigationContainer(filterScores.Count);
            }
		}catch(Exception ex){
	        Debug.Log(ex);
		}
        
		return users;
	}
	
	public override EventDelegate GetUpdateLogicListener(FBUserDAO dao){
		return null;
	}
	
	public override EventDelegate GetUpdateGraphicsListener(GameObject _widgetGameObject, FBUserDAO dao){
		return null;
	}

	public override void ShowNoDataWidget()
	{
        bool logged = FacebookIntegrationManager.Instance.IsLogged();
        bool previouslyLogged = FacebookIntegrationManager.Instance.PlayerLoggedPreviously();
        bool correctLogged = logged && previouslyLogged;
        // Logged in both now and previously shows the no-data message; otherwise the widget whose
        // action starts login is shown.
        noDataWidget.SetActive(!correctLogged);
        noDataMessage.SetActive(correctLogged);
		gameObject.SetActive(false);
	}
	
	public override void NoDataWidgetAction()
	{
		// The handlers are attached before Login so neither event is missed; each removes itself
		// on its first call.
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
			// Reset to the page's first rank so row numbers restart correctly in the rebuild.
			position = currentPage * usersPerPage;
			RefreshList();
		}catch(Exception ex){
			Debug.Log(ex.ToString());		
		}
	}

    /**
     * Invite friends
     */
    public void InviteFriends(){
		FacebookIntegrationManager.Instance.InviteFriends();
    }

    /**
     * Challenge button
     */
    public void ChallengeButtonAction(){
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN);
    }

    public void PrevPage()
    {
        ChangePage(false);
    }

    public void NextPage()
    {
        ChangePage(true);
    }

    public void ChangePage(bool next)
    {
        // There is no range check here; the previous and next buttons are hidden at the ends by
        // InitNavigationContainer.
        currentPage = (next) ? currentPage + 1 : currentPage - 1;
        position = currentPage * usersPerPage;
        RefreshList();
    }

    private void RefreshList()
    {
        SetInitialized(false);

        // Destroy takes effect at the end of the frame, so the children keep their places and the
        // index loop reaches every one.
        for (int i = 0; i < transform.childCount; ++i) {
            Destroy(transform.GetChild(i).gameObject);
        }
        
        InitList();
    }

    private void InitNavigationContainer(int usersCount)
    {
        if (navigationContainer != null)
        {
            // Navigation appears only with at least usersPerPage matches: exactly 20 at 20 per
            // page shows '1 / 1' with both arrows hidden, while 19 hides the container.
            if (usersPerPage <= usersCount)
            {
                navigationContainer.SetActive(true);

                GameObject prevPage = ObjectFinder.FindGameObject(navigationContainer, "PrevPage", true);
                GameObject nextPage = ObjectFinder.FindGameObject(navigationContainer, "NextPage", true);
                GameObject pageLabelObj = ObjectFinder.FindGameObject(navigationContainer, "PageLabel", true);
                UILabel pageLabel = pageLabelObj.GetComponent<UILabel>();

                // Rounded up to whole pages; e.g. 45 users at 20 per page give 3.
                int nPages = Convert.ToInt32(Mathf.Ceil((float)usersCount / usersPerPage));

                if (prevPage != null)
                {
                    prevPage.SetActive(currentPage > 0);
                }

                if (nextPage != null)
                {
                    // Hidden on the last page, whose index is nPages - 1.
                    nextPage.SetActive(currentPage < nPages - 1);
                }

                if (pageLabel != null)
                {
                    pageLabel.gameObject.SetActive(true);
                    pageLabel.text = (currentPage + 1) + " / " + nPages;
                    pageLabel.UpdateNGUIText();
                }
            }
            else
            {
                navigationContainer.SetActive(false);
            }
        }
    }

    public void PressSearchButton()
    {
        // A new filter changes the match count, so paging restarts at the first page.
        position = 0;
        currentPage = 0;
        RefreshList();
    }
}
