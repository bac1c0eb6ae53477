/*
 * On enable, shows both sides of a challenge from the user and request held by
 * SFChallengeGUIManager. It also hands the same pair to the SFChallengeActions on this object, so
 * its buttons act on the challenge shown.
 */
using UnityEngine;

public class SFGUIChallengeStartToRun : MonoBehaviour {

    private FBUserDAO user;
    private FBRequestDAO request;
    
    public GameObject player1Photo;
    public GameObject player2Photo;
    
    void OnEnable()
    {        
        this.request = SFChallengeGUIManager.GetInstance().Request;
        this.user = SFChallengeGUIManager.GetInstance().User;

        FBUserDAO player = null;
        FBUserDAO oponent = null;
        // With a request, the sender and recipient are shown; without one, the current user faces
        // the chosen user.
        if (request != null) //Si le Pasan el request es que es una Oferta y no un Reto
        {
            player = request.Sender;
            oponent = request.Recipient;
        }
        else
        {
            player = FacebookIntegrationManager.Instance.GetActualUser();
            oponent = user;
        }

        SFChallengeActions challengeActions = GetComponent<SFChallengeActions>();
        if (challengeActions != null)
        {
            challengeActions.Request = request;
            challengeActions.User = user;
        }

        SFChallengeGUIManager.GetInstance().FillTextureWithUserPhoto(player1Photo, player);
        SFChallengeGUIManager.GetInstance().FillTextureWithUserPhoto(player2Photo, oponent);
        // Both names are filled under the photo objects here.
        SFChallengeGUIManager.GetInstance().FillLabelWithUserName(player1Photo, player);
        SFChallengeGUIManager.GetInstance().FillLabelWithUserName(player2Photo, oponent);
    }
}
