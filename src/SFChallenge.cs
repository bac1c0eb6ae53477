/*
 * Drives one row of a Facebook challenge list. The list hands it a user, a score to beat and a
 * challenge id. Its main button either sends a new challenge to that user or accepts the stored
 * challenge, and its ignore button hides both buttons. The row colour shows its state (normal,
 * challenged or ignored), and once ChallengeUser has run neither button acts again.
 */
using UnityEngine;

public class SFChallenge : MonoBehaviour {

	/// <summary>
	/// Names of child objects looked up in Awake; they must match the scene hierarchy.
	/// </summary>
	private const string PHOTO_BORDER_NAME = "PhotoContainer";
	private const string DEFAULT_MESSAGE_CONTAINER_NAME = "ButtonLabel";
	private const string PRIZE_MESSAGE_CONTAINER_NAME = "PrizeContainer";
	private const string IGNORE_BUTTON_NAME = "IgnoreButton";

	public Color challengedColor;
	public Color normalColor;
	public Color ignoredColor;
	public GameObject button;

	public float scoreToBeat = 0.0f;

	private GameObject ignoreButton;
	private GameObject defaultMessageContainer;
	private GameObject prizeMessageContainer;

	private UISprite photoBorderSprite;

	private bool challenged;
	private FBUserDAO user;
	private string challengeId;
	private UISprite row;
	public bool challenge = true;

	public FBGameChallengeDAO challengueDao;

	void Awake(){
		
		challenged = false;
		
		if (button != null) {
			
			// With button set, both containers under button and IgnoreButton under this row must
			// exist, since Find returns null and .gameObject would then throw.
			defaultMessageContainer = button.transform.Find(DEFAULT_MESSAGE_CONTAINER_NAME).gameObject;
			prizeMessageContainer = button.transform.Find(PRIZE_MESSAGE_CONTAINER_NAME).gameObject;
			ignoreButton = transform.Find(IGNORE_BUTTON_NAME).gameObject;
			
		}
		
		// The row needs a UISprite of its own, because ModifyRow writes its colour without a null
		// check.
		row = GetComponent<UISprite>();
		photoBorderSprite = ObjectFinder.Find<UISprite>(gameObject, PHOTO_BORDER_NAME);
		
		// Starts every row in the normal colour.
		ModifyRow(normalColor);
	}

	public void ChallengeButtonAction()
	{
		// Acts only after SetUser. The challenge flag picks sending a new challenge or accepting
		// the one whose id was given to SetChallengeId.
		if (!challenged && (user != null)) {

			if(challenge) {
				ChallengeUser();
			} else {
				AcceptUser();
			}
						
			ModifyRow (challengedColor);
			ModifyButton ();
		}
	}

	public void IgnoreButtonAction()
	{
		// Ignoring is refused once a challenge has been sent, and it needs the button reference
		// that Awake used to find the child objects.
		if (!challenged && (button != null)) {

			ModifyRow (ignoredColor);
			button.gameObject.SetActive (false);
			
			if( ignoreButton != null)
			{
				ignoreButton.SetActive(false);
			}
		}
	}
	
	public void SetUser(FBUserDAO _user)
	{
		user = _user;
	}
	
	public void SetScoreToBeat ( float score )
	{
		scoreToBeat = score;
	}
	
	public void SetChallengeId ( string  id )
	{
		challengeId = id;
	}
	
	private void ModifyRow(Color color)
	{
		if (photoBorderSprite != null) {
			photoBorderSprite.color = color;
		}
		
		row.color = color;
	}
	
	private void ModifyButton()
	{
		if (defaultMessageContainer != null && prizeMessageContainer != null)
		{
			defaultMessageContainer.SetActive(false);
			prizeMessageContainer.SetActive(true);
		}

		// Requires a ZalsaVelUIButton on button, or this throws.
		button.GetComponent<ZalsaVelUIButton>().isEnabled = false;
	}
	
	private void ChallengeUser()
	{
		FacebookGameChallengeManager.Instance.ChallengeFriend(user);
		challenged = true;
	}

	private void AcceptUser(){
		// Picks the request whose AssociatedChallenge equals challengeId; List.Find yields null
		// when none matches, and that null is passed on as it is.
		FacebookGameChallengeManager.Instance.AcceptChallenge(FacebookIntegrationManager.Instance.ChallengeList.Find(r => r.AssociatedChallenge == challengeId), user);
	}

	private void GivePrize(){
	}
}
