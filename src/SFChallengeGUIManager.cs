/*
 * Keeps one shared instance that carries the chosen user, the incoming request and a score between
 * challenge screens, and forwards button actions to the challenge and GUI managers. Callers set
 * User or Request through the properties before calling ChallengeUser, ChallengeAccept or
 * ChallengeDecline, and each of those does nothing while its field is null. GuiToReturnOnClose
 * should be set before CloseDialog, or the enum's default value is shown. Reset clears the data
 * but keeps the return menu.
 */
using UnityEngine;

/// <summary>
/// Lazily created singleton holding the user, request and score shared between challenge screens.
/// It also stores the menu to return to when a dialog closes.
/// </summary>
public class SFChallengeGUIManager {
    
    /// <summary>
    /// Created on the first GetInstance call and then reused; the private constructor means no
    /// other instance can be made.
    /// </summary>
    private static SFChallengeGUIManager instance;
    private GUIManager.GUIInterface guiToReturnOnClose;

    private FBUserDAO user;
    private FBRequestDAO request;
    /// <summary>
    /// Only stored and exposed through Score; nothing in this class reads it.
    /// </summary>
    private float score;

    #region Builder and GetInstance
    private SFChallengeGUIManager()
    {
        this.Init();
    }

    public static SFChallengeGUIManager GetInstance()
    {
        if (SFChallengeGUIManager.instance == null)
        {
            SFChallengeGUIManager.instance = new SFChallengeGUIManager();
        }
        return SFChallengeGUIManager.instance;
    }
    #endregion

    private void Init()
    {
        this.user = null;
        this.request = null;
        this.score = 0.0f;
    }

    /// <summary>
    /// Opens the same info menu as OpenAcceptChallengeDialog, so both dialogs depend on User or
    /// Request to tell what to show.
    /// </summary>
    public void OpenChallengeUserDialog()
    {
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_CHALLENGE_INFO);
    }

    public void OpenAcceptChallengeDialog()
    {
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_CHALLENGE_INFO);
    }

    public void OpenNewChallengeDialog()
    {
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_SCORE_AND_OPONENT_TURN);
    }
    public void OpenFinishChallengeDialog()
    {
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_FACEBOOK_END_CHALLENGE);
    }


    public void CloseDialog()
    {
        // Goes back to whatever menu was stored through GuiToReturnOnClose before the dialog
        // opened.
        GUIManager.GetInstance().ShowMenu(this.guiToReturnOnClose);
    }

    public void ChallengeUser()
    {
        if (this.user != null)
        {
            FacebookGameChallengeManager.Instance.ChallengeFriend(this.user);
        }        
    }

    public void ChallengeAccept()
    {
        if (this.request != null)
        {
            // Passes the request together with its Sender, so a request without a sender still
            // reaches the manager.
            FacebookGameChallengeManager.Instance.AcceptChallenge(this.request, this.request.Sender);
        }        
    }

    public void ChallengeDecline()
    {
        if (this.request != null)
        {
            FacebookGameChallengeManager.Instance.DeclineChallenge(this.request);
        }        
    }
    
    public void FillTextureWithUserPhoto(GameObject gObject, FBUserDAO user)
    {
        if (gObject != null && user != null)
        {
            // Only the first UITexture found under the object gets the photo callback.
            UITexture[] texture = ObjectFinder.Find<UITexture>(gObject);
            if (texture != null && texture.Length > 0)
            {
                user.AddPictureUpdateCallback(texture[0]);
            }
        }
    }
    
    public void FillLabelWithUserName(GameObject gObject, FBUserDAO user)
    {
        if (gObject != null && user != null)
        {
            // As with the photo, only the first UILabel found gets the name; an object with no
            // label is left unchanged.
            UILabel[] label = ObjectFinder.Find<UILabel>(gObject);
            if (label != null && label.Length > 0)
            {
                label[0].text = user.name;
            }
        }        
    }
    
    /// <summary>
    /// Clears the same fields as Init, but guiToReturnOnClose is kept, so CloseDialog still returns
    /// to the last stored menu.
    /// </summary>
    public void Reset()
    {
        this.user = null;
        this.request = null;
        this.score = 0.0f;        
    }

    /// <summary>
    /// Only refreshes while the open-challenges status menu is showing. The finished-challenges
    /// interface is destroyed first so it is rebuilt with new data.
    /// </summary>
    public void RefreshActualList()
    {
        if (GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_OPEN)
        {
            GUIManager.GetInstance().DestroyInterface(GUIManager.GUIInterface.GUI_FACEBOOK_STATUS_FINISH);
            GUIManager.GetInstance().RefreshActualGUI();
        }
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

    public float Score
    {
        get { return score; }
        set { score = value; }
    }

    public GUIManager.GUIInterface GuiToReturnOnClose
    {
        get { return guiToReturnOnClose; }
        set { guiToReturnOnClose = value; }
    }    
    #endregion
}
