/*
 * Fills a list of incoming Facebook challenge requests. GetList takes them from
 * FacebookIntegrationManager.ChallengeList. InitWidget binds each request's sender to a row
 * widget, numbers the row and passes the challenged score and request id to the row's SFChallenge.
 * The two update listener hooks only log and return null.
 */
using UnityEngine;

public class SFFacebookChallengeList : ShowGenericList<FBRequestDAO>
{
	private const string ROW_NAME = "Content";
	private const string PHOTO_NAME = "Texture";
	private const string POINTS_LABEL_NAME = "PointsLabel";
	private const string POSITION_LABEL_NAME = "OrderLabel";
	private const string NAME_LABEL_NAME = "NameLabel";
	private const string INVITE_BUTTON_NAME = "InviteButton";

	//Stats
	private int position = 0;
	public bool showInviteButton = false;


	public override void InitWidget(GameObject widget, FBRequestDAO fbRequestDao) 
	{
		FBUserDAO user = fbRequestDao.Sender;
		if ((widget != null) && (user != null))
		{
			// Counts the rows this instance has filled, so the first request with a sender shows 1
			// and the next shows 2. A request skipped for a missing widget or sender doesn't
			// advance it.
			position ++;
			
			ParentStretch(widget, widget.transform.parent.gameObject);
			SFChallenge row = ObjectFinder.Find<SFChallenge>(widget, ROW_NAME);
			UILabel positionLabel = ObjectFinder.Find<UILabel>(widget, POSITION_LABEL_NAME); 
			UILabel nameLabel = ObjectFinder.Find<UILabel>(widget, NAME_LABEL_NAME); 
			UILabel pointsLabel = ObjectFinder.Find<UILabel>(widget, POINTS_LABEL_NAME);
			UITexture photo = ObjectFinder.Find<UITexture>(widget, PHOTO_NAME); 
			ZalsaVelUIButton inviteButton = ObjectFinder.Find<ZalsaVelUIButton>(widget, INVITE_BUTTON_NAME);


			// Each child lookup is optional; a missing one is skipped, so a row template can leave
			// out any of them.
			if(row != null)
			{
				row.SetUser(user);

				row.SetScoreToBeat ( fbRequestDao.RequestData.ChallengedScore );
				row.SetChallengeId ( fbRequestDao.RequestData.Id );
			}

			if (positionLabel != null)
			{
				positionLabel.text = position.ToString();
			}

			if (nameLabel != null)
			{
				nameLabel.text = user.name;
			}
			
			if (pointsLabel != null)
			{
				// Shows the sender's own score, not the score to beat handed to the row above.
				pointsLabel.text = user.score.ToString();	
			}
			
			// Pretty the photo
			if (photo != null)
			{
				user.AddPictureUpdateCallback(photo);
			}

			if ( inviteButton != null )
			{	
				// The single showInviteButton flag decides this button's visibility for every row.
				inviteButton.gameObject.SetActive(showInviteButton);
			}

		}

	}
	
	public override FBRequestDAO[] GetList()
	{
		FBRequestDAO[] list;
		
		// Copies the manager's list into a new array, so the count logged below is the number of
		// rows offered.
		list = FacebookIntegrationManager.Instance.ChallengeList.ToArray();
		Debug.Log("FB Invite Users: "+list.Length);
		
		return list;
	}

	public override EventDelegate GetUpdateLogicListener(FBRequestDAO dao){
		Debug.Log("Update Logic Invite FB");
		return null;
	}
	
	public override EventDelegate GetUpdateGraphicsListener(GameObject _widgetGameObject, FBRequestDAO dao){
		Debug.Log("Update Graphics Invite FB");
		return null;
	}

	public void InviteFriends()
	{
		FacebookIntegrationManager.Instance.InviteFriends();
	}


}
