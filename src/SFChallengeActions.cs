/*
 * Holds the button handlers for the challenge dialogs. Before opening a dialog or declining, it
 * copies its user and request into SFChallengeGUIManager and records the current menu as the one
 * to return to on close. The play button accepts when a request is set and otherwise challenges
 * the user.
 */
using UnityEngine;

public class SFChallengeActions : MonoBehaviour {
    
    private FBUserDAO user;
    private FBRequestDAO request;
    private int score;
	
    /// <summary>
    /// Starts empty; SFGUIChallengeStartToRun fills in user and request when its screen is enabled.
    /// </summary>
    void Awake()
    {
        this.user = null;
        this.request = null;
        this.score = 0;
    }
	
    public void OpenChallengeUserDialog()
    {
        this.SetValues();
        SFChallengeGUIManager.GetInstance().GuiToReturnOnClose = GUIManager.GetInstance().ActualMenu;
        SFChallengeGUIManager.GetInstance().OpenChallengeUserDialog();
    }

    public void OpenAcceptChallengeDialog()
    {
        this.SetValues();
        SFChallengeGUIManager.GetInstance().GuiToReturnOnClose = GUIManager.GetInstance().ActualMenu;
        SFChallengeGUIManager.GetInstance().OpenAcceptChallengeDialog();
    }

    public void ChallengeDecline()
    {
        this.SetValues();
        SFChallengeGUIManager.GetInstance().ChallengeDecline();
    }
	
    /// <summary>
    /// Passes its own request directly, without the SetValues copy.
    /// </summary>
    public void CollectPrize()
    {        
        FacebookGameChallengeManager.Instance.CollectChallengePrize(this.request);
    }

    public void CloseDialog()
    {
        SFChallengeGUIManager.GetInstance().CloseDialog();
    }

    public void PlayButton()
    {
        if (request != null)
        {
            SFChallengeGUIManager.GetInstance().ChallengeAccept();
        }
        else
        {
            SFChallengeGUIManager.GetInstance().ChallengeUser();
        }
    }
    
    /// <summary>
    /// Score is not copied; only the user and the request reach the shared manager.
    /// </summary>
    private void SetValues()
    {
        SFChallengeGUIManager.GetInstance().User = this.User;
        SFChallengeGUIManager.GetInstance().Request = this.Request;
    }

    #region Getters and Setters
    public FBUserDAO User
    {
        get { return user; }
        set { user = value; }
    }

    public FBRequestDAO Request
    {
        get { return request; }
        set { request = value; }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }
    #endregion
}
