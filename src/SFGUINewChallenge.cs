/*
 * On enable, fills the new-challenge screen from SFChallengeGUIManager with photos and names for
 * both sides plus the score. With a request set, the sender and recipient are shown; otherwise the
 * current user faces the chosen user.
 */
using UnityEngine;

public class SFGUINewChallenge : MonoBehaviour {

    private FBUserDAO user;
    private FBRequestDAO request;
    
    public GameObject player1Photo;
    public GameObject player2Photo;
    public GameObject player1Name;
    public GameObject player2Name;
    public UILabel score;
    
    void OnEnable()
    {
        this.user = SFChallengeGUIManager.GetInstance().User;
        this.request = SFChallengeGUIManager.GetInstance().Request;

        FBUserDAO player = null;
        FBUserDAO oponent = null;
        if (request != null)    //Si le Pasan el request es que es una Oferta y no un Reto
        {
            player = request.Sender;
            oponent = request.Recipient;
        }
        else
        {
            player = FacebookIntegrationManager.Instance.GetActualUser();
            oponent = user;
        }
        
        // The score is floored to a whole number before display, so 1234.7 shows as 1234.
        score.text = Mathf.FloorToInt(SFChallengeGUIManager.GetInstance().Score).ToString();
        score.UpdateNGUIText();//Para que se actualice aquí
        
        SFChallengeGUIManager.GetInstance().FillTextureWithUserPhoto(player1Photo, player);
        SFChallengeGUIManager.GetInstance().FillTextureWithUserPhoto(player2Photo, oponent);
        SFChallengeGUIManager.GetInstance().FillLabelWithUserName(player1Name, player);
        SFChallengeGUIManager.GetInstance().FillLabelWithUserName(player2Name, oponent);
    }
}
