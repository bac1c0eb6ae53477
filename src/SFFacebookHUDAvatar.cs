/*
 * Shows a HUD avatar for the next scoreboard entry the player has not yet passed, along with the
 * points still needed to pass it. The scoreboard is read from FacebookIntegrationManager in Start
 * and again each time its scores query event fires. The index starts at the last entry. Every
 * frame, ProcessScore subtracts the current score from that entry's score; once the gap reaches
 * zero it steps back one entry, and when the index drops below zero the widgets are hidden. The
 * label, photo and faded widgets are looked up lazily by InitWidget, which every display method
 * calls first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SFFacebookHUDAvatar : MonoBehaviour{
    private GameObject          uiRoot;
    private List<UIWidget>      facebookWidgets;
    private UILabel             facebookPoints;
    private UITexture           facebookPhoto;
    private FBUserDAO           currentUser;
    private Score               scoreManager;
    private List<FBUserDAO>     scoreboard;
    /// <summary>
    /// Index into scoreboard of the entry being chased; it counts down from Count - 1, and -1 means
    /// no entry is left.
    /// </summary>
    private int                 userIndex;

    private void InitWidget ()
    {
        // facebookPoints doubles as the done marker, so until the 'Share Counter' label has been
        // found the lookups repeat and facebookWidgets is rebuilt on each call.
        if (facebookPoints == null){
            facebookWidgets = new List<UIWidget>();
            UISprite    fbLogo  = ObjectFinder.Find<UISprite> (uiRoot, "Share");
            // Only the logo sprite goes into facebookWidgets, the list that ShowFacebook(bool)
            // fades in and out.
            facebookWidgets.Add(fbLogo);
            facebookPoints  = ObjectFinder.Find<UILabel>     (uiRoot, "Share Counter");
            facebookPhoto   = ObjectFinder.Find<UITexture>   (uiRoot, "Share Photo");      
        }
    }

    private void InitData(){
        if (scoreboard != null){
            scoreboard.Clear();
        }

        scoreboard = FacebookIntegrationManager.Instance.GetScoreboard();

        if (scoreboard == null){
            scoreboard = new List<FBUserDAO>();
        }

        // Restarts at the last entry; an empty or null scoreboard gives -1, so ProcessScore hides
        // the avatar at once.
        userIndex = scoreboard.Count - 1;
    }

	/**
     * Awake.
     */
	private void Awake () {
        uiRoot          = gameObject;
        scoreManager    = SceneAssembler.GetInstance().GetScoreScript();
        InitWidget();
        // Each completed scores query replaces the scoreboard and resets the index, so the chase
        // starts over from the last entry.
        FacebookIntegrationManager.Instance.OnQueryScoresEvent += InitData;
    }
	
	/**
     * Start.
     */
	private void Start () {
        InitData();
	}
	
	/**
     * Update.
     */
	private void Update () {
        ProcessScore();
	}

    /// <summary>
    /// Process the score.
    /// </summary>
    public void ProcessScore(){
        if (scoreboard != null && userIndex >= 0 && userIndex < scoreboard.Count){
            FBUserDAO user = scoreboard[userIndex];
            if (user != null){
                // Points still needed to pass this entry: a score of 500 against a current 320
                // shows 180, and at a current 500 or more the entry counts as passed.
                float finalScore = user.score - scoreManager.ScoreValue;
                if (finalScore <= 0f){
                    finalScore = 0f;
                    userIndex--;
                    currentUser = null;
                }else{
                    // Only a change of entry re-shows the widgets, counts the opponent and
                    // registers the picture callback; the label below is refreshed every frame.
                    if (currentUser == null || user.id != currentUser.id){
                        currentUser = user;
                        ShowFacebook(finalScore.ToString(), currentUser.texture);

                        // The logged-in player's own entry is not counted.
                        if (currentUser.id != FB.UserId){
                            FacebookGuyManager.Instance.IncrementCounter(currentUser.name);
                        }

                        // Add update picture callback
                        currentUser.AddPictureUpdateCallback(facebookPhoto);
                    }
                    SetFacebookScore(finalScore.ToString());
                }
            }
       }else{
            // An index out of range hides the avatar; when it has run below zero, true is passed
            // as inmediate so the tween gets 0 instead of 1.
            ShowFacebook(false, userIndex < 0);
       }
    }

    /// <summary>
    /// Shows the user with the id get by param.
    /// </summary>
    /// <param name="userId">User identifier.</param>
    public void ShowUser (string userId){
        if (userId != null && scoreboard != null && scoreboard.Count > 0){
            for (int i = 0, sbCount = scoreboard.Count; i < sbCount; ++i){
                FBUserDAO user = scoreboard[i];
                // The first match wins, and with no match userIndex is unchanged. On its next run
                // ProcessScore sees an id different from currentUser and switches the display.
                if (user.id.Equals(userId)){
                    userIndex = i;
                    break;
                }
            }
        }
    }

	/// <summary>
    /// Shows the facebook.
    /// </summary>
    /// <param name="_score">_score.</param>
    /// <param name="_photo">_photo.</param>
	public void ShowFacebook(string _score, Texture _photo)
	{
        SetFacebookScore (_score);
        // A null photo keeps whatever texture is already shown.
        if (_photo != null){
		    SetFacebookPhoto(_photo);
		}
		ShowFacebook(true);
	}

	/// <summary>
    /// Sets the facebook score.
    /// </summary>
    /// <param name="_score">_score.</param>
	public void SetFacebookScore(string _score)
	{
        InitWidget();
		if (facebookPoints != null)
        {
			facebookPoints.text = _score;
		}
	}

	/// <summary>
    /// Sets the facebook photo.
    /// </summary>
    /// <param name="_photo">_photo.</param>
	public void SetFacebookPhoto(Texture _photo)
	{
        InitWidget();
		if (facebookPhoto != null)
        {
			facebookPhoto.mainTexture = _photo;
		}
	}

    /// <summary>
    /// Shows the facebook.
    /// </summary>
    /// <param name="_show">If set to <c>true</c> _show.</param>
	public void ShowFacebook(bool _show, bool inmediate = false)
	{
        InitWidget();
        ZalsaVelTweenAlphaSimple.Begin(facebookWidgets, inmediate ? 0 : 1, _show);
	}
}
