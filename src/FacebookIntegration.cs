/*
 * Wraps the Facebook SDK in a lazily created shared object that starts the SDK, logs the player in
 * and reads profile, friends, pictures, likes, scores and app requests; it also posts feed
 * stories, challenges and notifications. Each request goes through FB.API or an SDK dialog with a
 * private callback. That callback parses the reply, updates the users dictionary when relevant,
 * then passes the result to every registered FacebookIntegrationCallBack through a copy of the
 * listener list. Most public calls do nothing while ConnectionUtils reports no connection. Login
 * needs the SDK started first: called before that, it only runs Init(false), so no login dialog
 * opens from that call.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public class FacebookIntegration {

    /// <summary>
    /// Comma-separated permission list in the format Login(string) hands to FB.Login; the
    /// parameterless Login sends its own shorter list instead.
    /// </summary>
    public static string DEFAULT_PERMISSIONS = "email,publish_actions,friends_games_activity,user_likes,manage_notifications";
    public static string DEFAULT_PROFILE_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";

    /// <summary>
    /// Set only in InitializedCallback; Login(string) reads it to choose between opening the login
    /// dialog and starting the SDK.
    /// </summary>
    private bool facebookInitialized;

    /// <summary>
    /// Backing field for Instance: created on the first get and replaceable through the setter.
    /// </summary>
    static FacebookIntegration facebookIntegration;

    /// <summary>
    /// Set to true when FB.Login starts and reset nowhere in this class, so after the first attempt
    /// only the five-second window from startLoginTime gates another login.
    /// </summary>
    private bool isLoggingIn;
    DateTime startLoginTime = DateTime.MinValue;

    /// <summary>
    /// A null assigned here makes the next get build a fresh object with no listeners, no cached
    /// users and the initialized flag cleared.
    /// </summary>
    public static FacebookIntegration Instance
    {
        get
        {
            if (facebookIntegration == null)
            {
                facebookIntegration = new FacebookIntegration();
            }

            return FacebookIntegration.facebookIntegration;
        }
        set
        {
            facebookIntegration = value;
        }

    }

    /// <summary>
    /// Listeners told of every SDK event; notification loops walk a copy, so a listener may Add or
    /// Remove itself while being called.
    /// </summary>
    private List<FacebookIntegrationCallBack> facebookIntegrationCallbacks = new List<FacebookIntegrationCallBack>();
    /// <summary>
    /// Users keyed by Facebook id: the signed-in user sits under FB.UserId next to friends and
    /// score owners. FriendsCallback replaces the whole dictionary, while score callbacks replace
    /// single entries.
    /// </summary>
    private Dictionary<string, FBUserDAO> users = new Dictionary<string, FBUserDAO>();

    /// <summary>
    /// The flag only picks which callback runs once the SDK is ready; with true, a login follows
    /// straight after initialization.
    /// </summary>
    public void Init(bool login)
    {

        //**************** FACE INTEGRATION ***************//

        // Init facebook
        if (login) {
            FB.Init(InitializedLoginCallback, OnHideUnityCallback);
        } else {
            FB.Init(InitializedCallback, OnHideUnityCallback);
        }

        //**************** FACE INTEGRATION ***************//
    }

    /// <summary>
    /// The flag is set before listeners hear OnInitialized, so a listener calling IsInitialized or
    /// Login from there sees the SDK as ready.
    /// </summary>
    void InitializedCallback()
    {

        //**************** FACE INTEGRATION ***************//

        APIInitData();

        facebookInitialized = true;

        /// CallBacks notificacion
        List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
        foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
        {
            facebook.OnInitialized();

        }
    }

    /// <summary>
    /// Order matters: InitializedCallback must set the initialized flag first, or Login(string)
    /// would call Init again instead of logging in.
    /// </summary>
    void InitializedLoginCallback()
    {
        InitializedCallback();
        Login();
    }

    //**************** FACE INTEGRATION ***************//
    public void PublishInstall()
    {
        // The null callback means the outcome of the install report is never seen here.
        if (ConnectionUtils.ThereIsConnection())
        {
            FB.PublishInstall(null);
        }
    }

    /*
     * DEEP LINKING INICIO
     * */
    public void DeepLinking()
    {
        // Skipped while PlayGamesManager is still waiting for a deep link; LoginCallback calls
        // this after every login.
        if (ConnectionUtils.ThereIsConnection() && PlayGamesManager.Instance.WaitingForDeepLinking == false)
        {
            FB.GetDeepLink(DeepLinkingCallback);
        }
    }


    /// <summary>
    /// On error the result is only logged and no one is notified. On success the raw text reaches
    /// SFPromoCodesManager before the listeners do.
    /// </summary>
    public void DeepLinkingCallback(FBResult result)
    {
        if (result.Error != null)
        {
            FbDebug.Error(result.Error);
            return;
        }

        Debug.Log("Deep Linking: " + result.Text);
        SFPromoCodesManager.Instance.DeepLinkReceived(result.Text);

        // CallBacks notificacion
        List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
        foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
        {
            facebook.OnDeepLinking(result);

        }
    }
    public void DeepLinkingAction(string actionId)
    {
        // The action id is used directly as the Graph path. Unlike most calls here, there is no
        // connection check.
        FB.API("/" + actionId, HttpMethod.GET, DeepLinkingActionCallback);
    }

    /// <summary>
    /// Same flow as DeepLinkingCallback: log and stop on error; otherwise hand the raw text to
    /// SFPromoCodesManager, then to the listeners.
    /// </summary>
    public void DeepLinkingActionCallback(FBResult result)
    {
        if (result.Error != null)
        {
            FbDebug.Error(result.Error);
            return;
        }

        Debug.Log("Deep Linking Action Object: " + result.Text);
        SFPromoCodesManager.Instance.ActionObjectInfoReceived(result.Text);

        // CallBacks notificacion
        List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
        foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
        {
            facebook.OnDeepLinkingActionObject(result);

        }
    }


    /*
     * DEEP LINKING FIN
     * */


    void OnHideUnityCallback(bool isGameShown)
    {
        // Time scale 0 freezes Unity's time-based updates while the SDK overlay covers the game.
        // On return the scale is set to 1 whatever it was before the overlay opened.
        if (!isGameShown)
        {
            // pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // start the game back up - we're getting focus again
            Time.timeScale = 1;
        }

        /// CallBacks notificacion
        List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
        foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
        {
            facebook.OnHideUnityCallBack(isGameShown);
        }
    }


    /// <summary>
    /// Requests only "email,publish_actions", not DEFAULT_PERMISSIONS.
    /// </summary>
    public void Login()
    {
        if (ConnectionUtils.ThereIsConnection())
        {
            Debug.Log("******** FACEBOOK LOGIN CHUNGO");
            Login("email,publish_actions");
        }
    }


    public void Login(String permissions)
    {
        if (ConnectionUtils.ThereIsConnection())
        {
            if (facebookInitialized)
            {
                // When a session already exists, the dialog is skipped, but LoginCallback still
                // runs so listeners get OnLogged.
                if (FB.IsLoggedIn)
                {
                    Debug.Log("******** FACEBOOK LOGIN CALLBACK");
                    LoginCallback();
                }
                else
                {
                    //Dejamos un intervalo minimo de 5 segundo por si salta dos veces el login que no se pueda loguear muchas veces a la vez.
                    DateTime actualTime = System.DateTime.Now;
                    // Example: a call at time t starts FB.Login; a second call at t+3s is dropped
                    // because 3 is not above 5; a call at t+6s starts another login.
                    if (isLoggingIn == false || (actualTime - startLoginTime).TotalSeconds > 5)
                    {
                        startLoginTime = actualTime;
                        isLoggingIn = true;
                        FB.Login(permissions, LoginCallback);
                    }

                }
            }
            else
            {
                Debug.Log("******** FACEBOOK INIT AND LOGIN");
                // Only initializes; Init(false) does not log in afterwards, so the caller must
                // call Login again once OnInitialized arrives.
                Init(false);
            }
        }
    }

    /// <summary>
    /// The SDK result is ignored; success is read from FB.IsLoggedIn and FB.AccessToken in the
    /// overload below.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        LoginCallback();
    }

    /// <summary>
    /// Also runs after a cancelled or failed login, in which case listeners get OnLogged(false).
    /// </summary>
    void LoginCallback()
    {
        DeepLinking();

        /// CallBacks notificacion
        List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
        foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
        {
            // True only when the SDK reports a session and an access token is present.
            facebook.OnLogged(FB.IsLoggedIn && FB.AccessToken != null);
        }
    }

    public void Logout()
    {
        if (ConnectionUtils.ThereIsConnection())
        {
            FB.Logout();
        }
    }

    public void APIInitData()
    {
    }

    /// <summary>
    /// Uses 128 by 128 pixels as the default size.
    /// </summary>
    public void GetMePicture()
    {
        GetMePicture(128, 128);
    }

    /// <summary>
    /// A texture already cached for the signed-in user is handed out without a request, at whatever
    /// size it was loaded. When the user is not in users yet, only the profile is requested and no
    /// picture arrives from this call, so the caller must ask again after OnUserUpdate.
    /// </summary>
    public void GetMePicture(int width, int height)
    {
        if (ConnectionUtils.ThereIsConnection())
        {
            if (users.ContainsKey(FB.UserId))
            {
                FBUserDAO user = users[FB.UserId];
                if (user == null || user.texture == null)
                {
                    FB.API(FBUtilComunication.GetPictureURL("me", width, height), HttpMethod.GET, MePictureCallback);
                }
                else
                {
                    MePictureCallback(user.texture);
                }

            }
            else
            {
                RefreshProfile(false);
            }
        }
    }

    /// <summary>
    /// Returns false for a null result or a null or empty body; otherwise the cancel flag comes
    /// from the JSON body.
    /// </summary>
    public bool CancelledFBResult(FBResult result)
    {
        bool cancelled = false;
        if (result != null && result.Text != null && result.Text.Length > 0)
        {
            cancelled = FBUtilComunication.DeserializeJSONResultCancelled(result.Text);
        }
        return cancelled;
    }

/// <summary>
/// Allows one automatic retry per run of failures and is cleared again by a successful load.
/// </summary>
private bool mePictureRetried;

/// <summary>
/// Example: first error, flag false, so it is set and GetMePicture runs again; second error, flag
/// true, so it stops. A later success clears the flag so a new failure may retry once. The retry
/// always asks for 128 by 128, not the size first requested.
/// </summary>
private void MePictureCallback(FBResult result)
{
    if (result.Error != null)
    {
        FbDebug.Error(result.Error);
        // On error the picture is requested again once, until a request succeeds.
        if (!mePictureRetried)
        {
            mePictureRetried = true;
            GetMePicture();
        }
        return;
    }
    mePictureRetried = false;
    MePictureCallback(result.Texture);
}

/// <summary>
/// The texture is stored and announced only when the signed-in user is in users; otherwise it is
/// dropped and no listener hears of it.
/// </summary>
private void MePictureCallback(Texture result)
{
    FBUserDAO user = GetActualUser();
    if (user != null)
    {
        user.texture = result;

        /// CallBacks notificacion
        List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
        foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
        {
            facebook.OnMyPictureCallback(result);

        }
    }
}

/// <summary>
/// True only when the user is cached and already holds a texture.
/// </summary>
private bool HasPicture(String userId)
{
    bool hasPicture = false;
    FBUserDAO user = GetUser(userId);
    if (user != null)
    {
        hasPicture = user.texture != null;
    }
    return hasPicture;
}


/// <summary>
/// Requests again when forced or when users holds at most limit+1 entries. Example: limit 20 with
/// 21 entries (20 friends plus the player) asks again; 22 entries skips the request.
/// </summary>
public void RefreshFriends(int limit, bool refresh)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        if (users == null || refresh || users.Count <= limit + 1)
        {
            D.Log("RefreshFriends FB APY CALLED");
            // Field expansion fetches up to limit friends, each with only first_name and id, in a
            // single call; FriendsCallback then rebuilds users.
            FB.API("/me?" + "fields=id,friends.limit(" + limit + ").fields(first_name,id)", HttpMethod.GET, FriendsCallback);
        }
    }
}


/// <summary>
/// Only relays the friend to listeners; nothing is stored here.
/// </summary>
public void UpdatedFriendTexture(FBUserDAO friend)
{
    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnFriendTexture(friend);
    }
}

/// <summary>
/// When the profile is cached and not forced, listeners get the cached user right away without a
/// network call.
/// </summary>
public void RefreshProfile(bool refresh)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        FBUserDAO actualUser = GetActualUser();

        if (refresh || actualUser == null)
        {
            FB.API("/me?" + "fields=id,first_name", HttpMethod.GET, ProfileCallBack);
        }
        else
        {
            ProfileCallBack(actualUser);
        }
    }
}

/// <summary>
/// Builds users from the friends in a combined reply and then adds the player; Dictionary.Add
/// throws if the player's id also appears among the friends.
/// </summary>
void APICallback(FBResult result)
{
    if (result.Error != null)
    {
        FbDebug.Error(result.Error);
        return;
    }


    /// PROFILE CALLBACK

    Dictionary<String, string> profile = FBUtilComunication.DeserializeJSONProfile(result.Text);
    FBUserDAO user = new FBUserDAO(profile, true);
    user.id = FB.UserId;

    /// FRIENDS CALLBACK
    users = ParseFriends(FBUtilComunication.DeserializeJSONFriends(result.Text));
    users.Add(FB.UserId, user);


    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnFriends(users);
        facebook.OnUserUpdate(user);
    }
}

/// <summary>
/// There is no error check before parsing. The indexer replaces any earlier entry for the player
/// with this newly built object.
/// </summary>
private void ProfileCallBack(FBResult result)
{
    /// PROFILE CALLBACK
    Dictionary<String, string> profile = FBUtilComunication.DeserializeJSONProfile(result.Text);

    FBUserDAO user = new FBUserDAO(profile, true);
    user.id = FB.UserId;

    users[FB.UserId] = user;
    ProfileCallBack(user);
}

private void ProfileCallBack(FBUserDAO actualUser)
{
    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnUserUpdate(actualUser);
    }
}

/// <summary>
/// The player is read before users is replaced, so the old object is kept and added back after
/// listeners run. During OnFriends the dictionary therefore holds friends only.
/// </summary>
private void FriendsCallback(FBResult result)
{
    List<object> friends = FBUtilComunication.DeserializeJSONFriends(result.Text);
    FBUserDAO actualUser = GetActualUser();

    users = ParseFriends(friends);

    // CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnFriends(users);
    }

    if (actualUser != null)
    {
        users.Add(FB.UserId, actualUser);
    }

}

/// <summary>
/// Each entry must be a string-to-string map. A duplicate id makes Dictionary.Add throw, and the
/// result is always a new dictionary.
/// </summary>
private Dictionary<string, FBUserDAO> ParseFriends(List<object> friends)
{
    Dictionary<string, FBUserDAO> result = new Dictionary<string, FBUserDAO>();
    foreach (object t in friends)
    {
        FBUserDAO friend = new FBUserDAO((Dictionary<String, string>)t);
        result.Add(friend.id, friend);
    }

    return result;
}


public string GetCanvasUrl()
{
    return "https://apps.facebook.com/example-app";
}

public string GetFacebookAppLogoUrl()
{
    return "http://cdn.example/app_logo.png";
}

public string GetFacebookAppPageUrl()
{
    return "https://www.facebook.com/" + DEFAULT_PROFILE_PAGE_ID;
}

public string GetFacebookAppPageUrlSpecial()
{
    return "fb://page/" + DEFAULT_PROFILE_PAGE_ID;
}

public void GetLikes(string userId)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        FB.API(userId + "/likes", HttpMethod.GET, GetLikesCallback);
    }
}

/// <summary>
/// Asks for one page inside the user's likes; GetPageLikeCallback treats a non-empty list as a
/// like.
/// </summary>
public void GetPageLike(string userId, string pageId)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        FB.API(userId + "/likes/" + pageId, HttpMethod.GET, GetPageLikeCallback);
    }
}

protected void GetLikesCallback(FBResult result)
{
    if (result == null || result.Error != null)
    {
        Debug.Log("Retrieve User Likes Error : " + result.Error + " -- " + result.Text);
        return;
    }
    string resJson = result.Text;


    List<object> ArrayResult = FBUtilComunication.DeserializeLikes(resJson);

    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnLikesRetrieved(result, ArrayResult);
    }
}

protected void GetPageLikeCallback(FBResult result)
{
    if (result == null || result.Error != null)
    {
        Debug.Log("Retrieve Page Likes Error : " + result.Error + " -- " + result.Text);
        return;
    }
    string resJson = result.Text;

    List<object> ArrayResult = FBUtilComunication.DeserializeLikes(resJson);

    // Example: a list with one entry gives true and passes that entry on; an empty or null list
    // gives false and a null entry.
    bool pageLike = ArrayResult != null && ArrayResult.Count > 0;
    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {

        facebook.OnPageLikeRetrieved(result, pageLike ? ArrayResult[0] : null, pageLike);
    }
}


/// <summary>
/// The text goes into the link caption and the description is left empty; the outcome arrives
/// through SharedAllCallBack.
/// </summary>
public void ShareAll(string textToShare, string pictureUrl, string linkName, string link)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        string description = textToShare;
        FacebookDelegate SharedAllCallBackDelegate = SharedAllCallBack;

        //http://developers.facebook.com/docs/reference/dialogs/feed/
        FB.Feed(toId: string.Empty,
            link: link,
            linkName: linkName,
            linkCaption: description,
            linkDescription: string.Empty,
            picture: pictureUrl,
            callback: SharedAllCallBackDelegate);
    }
}

private void SharedAllCallBack(FBResult result)
{
    if (result == null || result.Error != null)
    {
        Debug.Log("Share All Error : " + result.Error + " -- " + result.Text);
        return;
    }

    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnSharedAll(result);
    }
}

public void ChallengeEveryone(string title, string message)
{
    ChallengeEveryone(title, message, null);
}
/// <summary>
/// Opens the request dialog for both app users and non-users with up to 10 recipients and no preset
/// friends; a non-null score is placed into the request data.
/// </summary>
public void ChallengeEveryone(string title, string message, string maxPlayerScore)
{
    ChallengeFriend(title, message, maxPlayerScore, 10, new List<object>() { "app_non_users", "app_users" }, null, null);
}

/// <summary>
/// Same dialog as ChallengeEveryone, but with empty data.
/// </summary>
public void InviteFriends(string title, string message)
{
    ChallengeFriend(title, message, null, 10, new List<object>() { "app_non_users", "app_users" }, null, null);
}

/// <summary>
/// Posts a request to the player's own id with message "me". data must not be null, since it is
/// read through ToString.
/// </summary>
public void RequestMe(string data)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>
        {
            { "data", data.ToString()},
            { "message", "me" }
        };

        FB.API(FB.UserId + "/apprequests", HttpMethod.POST, ChallengedCallback, parameters);
    }
}

/// <summary>
/// Sends through the Graph API with an explicit access_token parameter instead of a dialog; the
/// reply goes to ChallengedCallback like the other requests.
/// </summary>
public void RequestDummy(FBUserDAO recipient, string data)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>
                                                {
                                                    { "data", data.ToString()},
                                                    { "message", "dummy" },
                                                    { "access_token" , "YOUR_APP_ACCESS_TOKEN"}
                                                };

        FB.API(recipient.id + "/apprequests", HttpMethod.POST, ChallengedCallback, parameters);
    }
}

/// <summary>
/// Dialog limited to one recipient. The challenge action is published right after the dialog opens,
/// before its result is known.
/// </summary>
public void ChallengeFriend(string friendId, string data)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        FB.AppRequest("Challenge", new string[] {friendId}, null, null, 1,
                      data, "Run Forrest Run", ChallengedCallback);
        PublishChallenge(friendId, false);
    }
}

/// <summary>
/// No dialog opens. In order, it posts an app request with an explicit access token, publishes the
/// challenge action, then sends a notification. A null friend does nothing.
/// </summary>
public void ChallengeFriend(FBUserDAO friend, string data)
{

    if (ConnectionUtils.ThereIsConnection() && friend != null)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>
                                                {
                                                    { "data", data.ToString()},
                                                    { "message", "ch" },
                                                    { "access_token" , "YOUR_APP_ACCESS_TOKEN"}
                                                };

        FB.API(friend.id + "/apprequests", HttpMethod.POST, ChallengedCallback, parameters);
        PublishChallenge(friend.id, false);
        // Graph notification templates render "@[id]" as that user's name, so the recipient sees
        // the challenger named.
        NotifyFriend(friend, "runforrestrun://applinks", "@[" + FB.UserId + "] challenged you. Do you accept the challenge?.");
    }
}


/// <summary>
/// Posts href and template to the friend's notifications; the reply is only logged when it fails.
/// </summary>
public void NotifyFriend(FBUserDAO friend, string urlToGo, string message)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>
                                                        { 
                                                            { "href", urlToGo},
                                                            { "template", message },
                                                            { "access_token" , "YOUR_APP_ACCESS_TOKEN"}
                                                        };
        Debug.Log("Notifiying Friend!: " + urlToGo);
        FB.API(friend.id + "/notifications", HttpMethod.POST, NotifyCallback, parameters);
    }
}

public void NotifyCallback(FBResult result)
{
    if (result == null || result.Error != null)
    {
        Debug.Log("Notify Error : " + result.Error);
        return;
    }
}

/// <summary>
/// A non-null score is pasted raw into JSON. Example: "1500" gives {"challenge_score":1500}, so it
/// must be numeric text. Only the first of friendsIds gets a published challenge action.
/// </summary>
public void ChallengeFriend(string title, string message, string maxPlayerScore, int maxRecipients, List<object> filters,
                     string[] friendsIds, string[] excludeFriends)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        string data = string.Empty;
        if (maxPlayerScore != null)
        {
            data = "{\"challenge_score\":" + maxPlayerScore + "}";
        }
        FB.AppRequest(message, friendsIds, filters, excludeFriends, maxRecipients,
                      data, title, ChallengedCallback);
        if (friendsIds != null)
        {
            if (friendsIds.Length > 0)
            {
                PublishChallenge(friendsIds[0], false);
            }

        }
    }
}

/// <summary>
/// Needs both a friend id and the player in users; otherwise nothing is sent. bool.ToString sends
/// "True" or "False" for the explicit-share flag.
/// </summary>
public void PublishChallenge(string friendId, bool forcePublish)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        FBUserDAO user = GetActualUser();
        if (friendId != null && user != null)
        {
            string userId = user.id;
            Dictionary<string, string> challengdeFriends = new Dictionary<string, string>
            {
                {"profile", friendId},
                {"game", FB.AppId},
                {"fb:explicitly_shared", forcePublish.ToString()}
            };

            FB.API(userId + "/runforresrrun:challenge", HttpMethod.POST, PublishChallengeCallback, challengdeFriends);
        }
    }
}

public void PublishChallengeCallback(FBResult result)
{
}

/// <summary>
/// Shared by every request and challenge path, so listeners get OnChallenged from dialogs and Graph
/// posts alike.
/// </summary>
void ChallengedCallback(FBResult result)
{
    if (result == null || result.Error != null)
    {
        Debug.Log("Challenge Error : " + result.Error + " -- " + result.Text);
        return;
    }

    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnChallenged(result);
    }
}


public void RetrievePendingChallenges(string userId)
{

    if (ConnectionUtils.ThereIsConnection())
    {
        string APIURL = userId + "/apprequests";
        FB.API(APIURL, HttpMethod.GET, PendingChallengesCallback);
    }
}

/// <summary>
/// Each request needs application, to, id, message and created_time; from and data are optional,
/// and a missing required key throws. Listeners get only requests whose application id equals
/// FB.AppId, so the list may be empty.
/// </summary>
private void PendingChallengesCallback(FBResult result)
{
    List<FBRequestDAO> challenges = new List<FBRequestDAO>();
    if (result == null || result.Error != null)
    {
        Debug.Log("Challenge Error : " + result.Error + " -- " + result.Text);
        return;
    }

    string resJson = result.Text;
    List<object> ArrayResult = FBUtilComunication.DeserializeAppRequest(resJson);
    foreach (object o in ArrayResult)
    {
        FBRequestDAO challenge = new FBRequestDAO();
        Dictionary<string, object> appRequestJson = (Dictionary<string, object>)o;
        Dictionary<string, object> appRequestJsonApplication =
            (Dictionary<string, object>)appRequestJson["application"];
        Dictionary<string, object> appRequestJsonTo = (Dictionary<string, object>)appRequestJson["to"];
        Dictionary<string, object> appRequestJsonFrom = appRequestJson.ContainsKey("from")
                                                            ? (Dictionary<string, object>)appRequestJson["from"]
                                                            : null;

        // These casts require string values in the parsed JSON.
        challenge.Id = (string)appRequestJson["id"];
        challenge.Data = appRequestJson.ContainsKey("data") ? (string)appRequestJson["data"] : null;
        challenge.Message = (string)appRequestJson["message"];
        challenge.CreatedTime = (string)appRequestJson["created_time"];
        challenge.AppId = (string)appRequestJsonApplication["id"];

        Dictionary<string, string> profileRecipient = new Dictionary<string, string>();
        profileRecipient.Add("id", (string)appRequestJsonTo["id"]);
        profileRecipient.Add("first_name", (string)appRequestJsonTo["name"]);
        challenge.Recipient = new FBUserDAO(profileRecipient, false);

        Dictionary<string, string> profileSender = new Dictionary<string, string>();
        if (appRequestJsonFrom != null)
        {
            profileSender.Add("id", (string)appRequestJsonFrom["id"]);
            profileSender.Add("first_name", (string)appRequestJsonFrom["name"]);
            challenge.Sender = new FBUserDAO(profileSender, false);
        }
        else if (challenge.Data != null && challenge.RequestData.User != null)
        {
            // Without a from object, the sender is taken from the user carried inside the request
            // data, when data is present.
            challenge.Sender = challenge.RequestData.User;
        }


        if (challenge.AppId != null && challenge.AppId.Equals(FB.AppId))
        {
            challenges.Add(challenge);
        }
    }
    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();

    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnChallengesRetrieved(result, challenges);
    }
}


/// <summary>
/// A null id is ignored; the id is used directly as the Graph path for the DELETE.
/// </summary>
public void DeletePendingChallenge(string appRequestId)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        if (appRequestId != null)
        {
            FB.API(appRequestId, HttpMethod.DELETE, DeletePendingChallengeCallback);
        }
    }
}

private void DeletePendingChallengeCallback(FBResult result)
{
    if (result.Error != null)
    {
        Debug.Log("Delete Pending Challenge Error: " + result.Error);
        return;
    }

    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();
    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {

        facebook.OnChallengeDeleted(result);
    }
}


/// <summary>
/// Returns a new list each time, empty when there are no listeners and never null.
/// </summary>
public List<FacebookIntegrationCallBack> GetFacebookIntegrationCallbacks()
{
    List<FacebookIntegrationCallBack> result = new List<FacebookIntegrationCallBack>();
    if (facebookIntegrationCallbacks != null && facebookIntegrationCallbacks.Count > 0)
    {
        result.AddRange(facebookIntegrationCallbacks);
    }
    return result;
}

/// <summary>
/// Duplicates are not checked, so a listener added twice is notified twice.
/// </summary>
public void Add(FacebookIntegrationCallBack facebook)
{
    facebookIntegrationCallbacks.Add(facebook);
}

public void Clear()
{
    facebookIntegrationCallbacks.Clear();
}

public void Remove(FacebookIntegrationCallBack facebook)
{
    // Removes only the first matching entry.
    facebookIntegrationCallbacks.Remove(facebook);
}

public bool IsInitialized()
{
    return facebookInitialized;
}

/// <summary>
/// Reads the SDK flag alone, without the access-token check that OnLogged uses.
/// </summary>
public bool IsLogged()
{
    return FB.IsLoggedIn;
}

//********** SCORES **********//

public void QueryScores(int limit)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        // Example: limit 5 appends "&limit=5"; zero or less leaves the page size to the server.
        string APIURL = limit > 0
                ? (FB.AppId + "/scores?fields=score,user,application" + "&limit=" + limit)
                : (FB.AppId + "/scores?fields=score,user,application");
        FB.API(APIURL, HttpMethod.GET, QueryScoresCallBack);
    }
}

public void QueryMeScores()
{
    if (ConnectionUtils.ThereIsConnection())
    {
        string APIURL = "me/scores";
        FB.API(APIURL, HttpMethod.GET, QueryMeScoreCallback);
    }
}

public void ShareMeScore(int score)
{
    if (ConnectionUtils.ThereIsConnection())
    {
        // The score is sent as decimal text.
        Dictionary<string, string> extraParameters = new Dictionary<string, string> { { "score", score.ToString() } };
        FB.API("me/scores", HttpMethod.POST, ShareUserMeScoreCallBack, extraParameters);
    }
}

private void ShareUserMeScoreCallBack(FBResult result)
{
    if (result.Error != null)
    {
        FbDebug.Error(result.Error);
        return;
    }

    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();

    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnShareUserMeScoreCallBack();
    }
}

/// <summary>
/// Keeps only entries for this app, then stores each score owner in users, creating a user from the
/// entry's name and id when none is cached. Listeners get GetActualUser(), which is null when no
/// entry is keyed by FB.UserId.
/// </summary>
private void QueryMeScoreCallback(FBResult result)
{
    if (result.Error != null)
    {
        FbDebug.Error(result.Error);
        return;
    }
    List<object> scoresList = FBUtilComunication.DeserializeMeScores(result.Text);

    for (int i = 0; i < scoresList.Count; i++)
    {
        object score = scoresList[i];
        var entry = (Dictionary<string, object>)score;

        var application = (Dictionary<string, object>)entry["application"];
        var applicationId = application["id"];
        if (applicationId.Equals(FB.AppId))
        {
            var user = (Dictionary<string, object>)entry["user"];

            string userId = (string)user["id"];
            int scoreFromEntry = getScoreFromEntry(entry);

            FBUserDAO userToModify = GetUser(userId);
            if (userToModify == null)
            {
                Dictionary<String, string> profile = new Dictionary<string, string>();
                profile.Add("first_name", (string)user["name"]);
                profile.Add("id", (string)user["id"]);
                userToModify = new FBUserDAO(profile, false);
            }


            if (userToModify != null)
            {
                userToModify.score = scoreFromEntry;
                if (users == null)
                {
                    users = new Dictionary<string, FBUserDAO>();
                }
                // Remove then Add replaces any existing entry with the object just updated.
                if (users.ContainsKey(userId))
                {
                    users.Remove((userId));
                }
                users.Add(userId, userToModify);
            }
        }
    }

    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();

    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnQueryMeScoreUpdated(GetActualUser());
    }


}

/// <summary>
/// No application filter here, since the request already targets this app's scores. Listeners get
/// the whole users dictionary, friends without scores included.
/// </summary>
private void QueryScoresCallBack(FBResult result)
{
    if (result.Error != null)
    {
        FbDebug.Error(result.Error);
        return;
    }
    List<object> scoresList = FBUtilComunication.DeserializeScores(result.Text);

    foreach (object score in scoresList)
    {
        var entry = (Dictionary<string, object>)score;

        var user = (Dictionary<string, object>)entry["user"];

        string userId = (string)user["id"];
        int scoreFromEntry = getScoreFromEntry(entry);

        FBUserDAO userToModify = GetUser(userId);
        if (userToModify == null)
        {
            Dictionary<String, string> profile = new Dictionary<string, string>();
            profile.Add("first_name", (string)user["name"]);
            profile.Add("id", (string)user["id"]);
            userToModify = new FBUserDAO(profile, false);
        }
        if (userToModify != null)
        {
            userToModify.score = scoreFromEntry;
            if (users == null)
            {
                users = new Dictionary<string, FBUserDAO>();
            }
            if (users.ContainsKey(userId))
            {
                users.Remove((userId));
            }
            users.Add(userId, userToModify);
        }
    }

    /// CallBacks notificacion
    List<FacebookIntegrationCallBack> facebookIntegrations = GetFacebookIntegrationCallbacks();

    foreach (FacebookIntegrationCallBack facebook in facebookIntegrations)
    {
        facebook.OnQueryScoreUpdated(users);
    }

}

/// <summary>
/// Sets the score and, when asked, fetches a 128 by 128 picture for users without one; the texture
/// is stored on the object without telling listeners.
/// </summary>
private void QueryScoreCallBack(FBUserDAO user, int scoreFromEntry, bool checkPicture)
{
    user.score = scoreFromEntry;
    if (checkPicture && users != null)
    {
        if (!(HasPicture(user.id)))
        {
            FB.API(FBUtilComunication.GetPictureURL(user.id, 128, 128), HttpMethod.GET, delegate(FBResult pictureResult)
               {
                   if (pictureResult.Error != null)
                   {
                       FbDebug.Error(pictureResult.Error);
                   }
                   else
                   {
                       user.texture = pictureResult.Texture;
                   }

               });
        }
    }
}

/// <summary>
/// Convert.ToInt32 accepts boxed numbers and numeric strings. Example: a long 1500 gives 1500; a
/// value beyond int range throws OverflowException.
/// </summary>
private int getScoreFromEntry(object obj)
{
    var entry = (Dictionary<string, object>)obj;
    return Convert.ToInt32(entry["score"]);
}

/// <summary>
/// Null when users is null or has no entry under FB.UserId.
/// </summary>
public FBUserDAO GetActualUser()
{
    return (users != null && users.ContainsKey(FB.UserId)) ? users[FB.UserId] : null;
}

public FBUserDAO GetUser(String userID)
{
    return (users != null && users.ContainsKey(userID)) ? users[userID] : null;
}
}
