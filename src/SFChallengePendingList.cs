/*
 * Shows Facebook challenge requests as list rows, picking open and waiting challenges or finished
 * ones by contentType. GetList gathers the requests from the challenge manager and sorts them with
 * the integration manager's comparer. InitWidget then fills one row per request with the opponent,
 * the request's age in hours, a state label and both players' photos. OnEnable clears the rows
 * when there is no connection or the object is inactive, and then rebuilds the list.
 * ShowNoDataWidget and OnEnable swap visibility between this list and noDataWidget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SFChallengePendingList : ShowGenericList<FBRequestDAO>
{
    private const string ROW_NAME = "Content";
    private const string PLAYER_1_PHOTO = "TexturePlayer1";
    private const string PLAYER_2_PHOTO = "TexturePlayer2";
    private const string HOURS_KEY = "facebook_hours";
    private const string HOUR_KEY = "facebook_hour";
    private const string LESS_KEY = "facebook_less";

    private const string CHALLENGE_OBJECT_TYPE = "FACEBOOK_CHALLENGE_OBJECT_ID";

    private const string STATE_WAIT = "LabelWait";
    private const string STATE_COLLECT = "FinishResultCollect";
    private const string STATE_ACCEPT_DECLINE = "AcceptDeclineButtons";
    private const string STATE_WIN = "FinishResultWin";
    private const string STATE_LOSE = "FinishResultLose";

    private const int CONTENTTYPE_OPEN = 0;
    private const int CONTENTTYPE_ARCHIVED = 1;

    public enum ContentType { CONTENTTYPE_OPEN, CONTENTTYPE_ARCHIVED }
    private int position;
    public GameObject noDataMessage;
    public ContentType contentType;
    public GameObject prizeLabelParent;
    private int prize;

	public void OnEnable()
	{
		// Without a connection, or while inactive, existing rows are destroyed and the list is
		// marked uninitialized so InitList builds it again from scratch.
		if(!ConnectionUtils.ThereIsConnection() || !this.gameObject.activeSelf)
		{
			SetInitialized(false);
			for(int i = 0; i < transform.childCount; i++)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}
	    // Hides any no-data widget left from an earlier empty result and re-shows the list before
	    // rebuilding it.
	    if(noDataWidget != null)
	    {
            noDataWidget.SetActive(false);
            this.gameObject.SetActive(true);
	    }
        InitList();
	}

    public override void InitWidget(GameObject widget, FBRequestDAO dao)
    {
        if (widget != null && dao != null)
        {
            // Counts the rows filled, once per call with a non-null widget and dao.
            position++;
            ParentStretch(widget, widget.transform.parent.gameObject);
            
            FBUserDAO fromUserServer;
            FBUserDAO toUserServer;
            // Challenge objects store the challenger as Sender. Other request types swap the
            // roles, so fromUserServer is always the challenger and fills the first photo.
            if(dao.ObjectType == CHALLENGE_OBJECT_TYPE)
            {
                fromUserServer = FacebookIntegrationManager.Instance.GetUserServerInfo(dao.Sender);
                toUserServer = FacebookIntegrationManager.Instance.GetUserServerInfo(dao.Recipient);
            }
            else
            {
                fromUserServer = FacebookIntegrationManager.Instance.GetUserServerInfo(dao.Recipient);
                toUserServer = FacebookIntegrationManager.Instance.GetUserServerInfo(dao.Sender);
            }
            // The opponent is the side that is not the current user. If the challenger is the
            // current user, the recipient side is shown.
            FBUserDAO opponent = fromUserServer.id == FacebookIntegrationManager.Instance.GetActualUser().id ?
                                    toUserServer : fromUserServer;
            SFChallengeActions sfChallengeAction = ObjectFinder.Find<SFChallengeActions>(widget, ROW_NAME);
            if(sfChallengeAction != null)
            {
                sfChallengeAction.Request = dao;
                sfChallengeAction.User = opponent;
                sfChallengeAction.Score = dao.Score;
            }

            string name = opponent.name;
            string fbDateKey = string.Empty;
            // Hours are floored. A request 90 minutes old gives 1.5, which floors to 1 and selects
            // the singular key. One 30 minutes old gives 0, and a creation time in the future goes
            // negative; both select the "less" key.
            int hours = Mathf.FloorToInt((float)DateTime.Now.Subtract(dao.ParseCreationTime()).TotalHours);
            if(hours <= 0)
    		{
    			fbDateKey = LESS_KEY;
    		}
    		else if(hours == 1)
    		{
    			fbDateKey = HOUR_KEY;
    		}
    		else
    		{
    			fbDateKey = HOURS_KEY;
    		}
            string playerStateToShow = GetStateToShow(dao);
            
           
            UITexture p1 = ObjectFinder.Find<UITexture>(widget, PLAYER_1_PHOTO);
            UITexture p2 = ObjectFinder.Find<UITexture>(widget, PLAYER_2_PHOTO);
            FillUI.FacebookRowFillGUI(widget,
    		                          null,
    		                          null,
    		                          name,
    		                          fbDateKey,
                                      playerStateToShow,
    		                          hours, sfChallengeAction.Score);

            // The first photo follows the challenger and the second follows the challenged user,
            // matching the roles set above.
            fromUserServer.AddPictureUpdateCallback(p1);
            toUserServer.AddPictureUpdateCallback(p2);
        }
    }

    public override FBRequestDAO[] GetList()
    {
        List<FBRequestDAO> list = new List<FBRequestDAO>();
        // Open mode merges opened and waiting challenges; the sort afterwards decides the final
        // order, not the order they were added.
        if(contentType == ContentType.CONTENTTYPE_OPEN)
        {
            list.AddRange(FacebookGameChallengeManager.Instance.GetOpenedChallenges());
            list.AddRange(FacebookGameChallengeManager.Instance.GetWaitingChallenges());
        }
        else
        {
            list.AddRange(FacebookGameChallengeManager.Instance.GetFinishedChallenges());
        }

        list.Sort(FacebookIntegrationManager.Instance.CompareFBRequestDAO);
        return list.ToArray();
    }

    /// <summary>
    /// Open challenge sent by the current user: wait. Received open challenge: collect if won,
    /// otherwise accept or decline. Other open requests: collect. Archived requests map HasWon to
    /// win or lose.
    /// </summary>
    private string GetStateToShow(FBRequestDAO request)
    {
        string state = STATE_WAIT;
        if (request != null)
        {
            if (contentType == ContentType.CONTENTTYPE_OPEN)
            {
                if (request.ObjectType == CHALLENGE_OBJECT_TYPE)
                {
                    if(request.Sender.id == FacebookIntegrationManager.Instance.GetActualUser().id)
                    {
                        state = STATE_WAIT;
                    }
                    else
                    {
                        state = request.HasWon ? STATE_COLLECT : STATE_ACCEPT_DECLINE;
                    }
                }
                else
                {
                    state = STATE_COLLECT;
                }
            }
            else
            {
                if (request.ObjectType == CHALLENGE_OBJECT_TYPE)
                {
                    state = request.HasWon ? STATE_WIN : STATE_LOSE;
                }
                else
                {
                    // For non-challenge objects the flag is read the other way round, so HasWon
                    // false shows the win state.
                    state = !request.HasWon ? STATE_WIN : STATE_LOSE;
                }
            }
        }
        return state;
    }

	/// <summary>
	/// Returning null attaches no logic or graphics listener to a row.
	/// </summary>
	public override EventDelegate GetUpdateLogicListener(FBRequestDAO dao)
	{
		return null;
	}

	public override EventDelegate GetUpdateGraphicsListener(GameObject _widgetGameObject, FBRequestDAO dao)
	{
		return null;
    }

	/// <summary>
	/// The list object is deactivated while the no-data widget shows; OnEnable reverses this.
	/// </summary>
	public override void ShowNoDataWidget()
	{
	    noDataWidget.SetActive(true);
	    this.gameObject.SetActive(false);
	}

	public override void NoDataWidgetAction()
	{
	}
}
