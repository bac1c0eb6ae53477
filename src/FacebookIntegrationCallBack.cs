using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listener of FacebookIntegration (registered with FacebookIntegration.Instance.Add): one hook
/// per SDK result it reports.
/// </summary>
public interface FacebookIntegrationCallBack {

	void OnInitialized();
	void OnMyPictureCallback(Texture texture);
	void OnLogged(bool logged);
	void OnHideUnityCallBack(bool isGameShown);
	void OnFriends(Dictionary<string, FBUserDAO> friends);
	void OnFriendTexture(FBUserDAO friend);
	void OnUserUpdate(FBUserDAO user);
	void OnQueryScoreUpdated(Dictionary<string, FBUserDAO> usersUpdatedScore);
	void OnQueryMeScoreUpdated(FBUserDAO meUser);
	void OnShareUserMeScoreCallBack();
	void OnSharedAll(FBResult result);
	/// <summary>
	/// After every app request sent: challenges, challenge results and invitations alike.
	/// </summary>
	void OnChallenged(FBResult result);
	void OnChallengesRetrieved(FBResult result, List<FBRequestDAO> requests);
	void OnChallengeDeleted(FBResult result);
	void OnLikesRetrieved(FBResult result, List<object> likes);
	void OnPageLikeRetrieved(FBResult result, object page, bool liked);
	void OnDeepLinking(FBResult result);
	void OnDeepLinkingActionObject(FBResult result);
}
