/*
 * Fills the end-of-challenge screen on enable. It reads the last challenge, compares the player's
 * run score with the challenge's score, and shows the names, scores and photos of the winner and
 * the loser. The player is taken to be the challenge's recipient.
 */
using UnityEngine;

public class SFEndChallenge : MonoBehaviour {

    /*
     * LABELS
     */	
    public UILabel winnerName;
    public UILabel winnerPoints;
    public UITexture winnerPhoto;
    
    public UILabel loserName;
    public UILabel loserPoints;
    public UITexture loserPhoto;

    public UITexture winnerBigPhoto;
	
    public static FBRequestDAO challenge;
    
    public void OnEnable()
    {
        challenge = FacebookGameChallengeManager.Instance.lastChallenge;

        float challengeScore = challenge.Score;
        float playerScore = SceneAssembler.GetInstance().GetScoreScript().ScoreValue;

        // Only a strictly higher score wins; on a tie, such as 1200 against 1200, the sender is
        // shown as winner with both scores equal.
        bool isPlayerTheWinner = playerScore > challengeScore;
        FBUserDAO winner = (isPlayerTheWinner) ? challenge.Recipient : challenge.Sender;
        FBUserDAO loser = (isPlayerTheWinner) ? challenge.Sender : challenge.Recipient;
        this.UpdateLabels(winner, loser, (isPlayerTheWinner) ? playerScore : challengeScore, (isPlayerTheWinner) ? challengeScore : playerScore);
    }

    private void UpdateLabels(FBUserDAO winner, FBUserDAO loser, float winnerScore, float loserScore)
    {
        this.winnerName.text = winner.name;
        this.winnerPoints.text = winnerScore.ToString();
        winner.AddPictureUpdateCallback(winnerPhoto);
        winner.AddPictureUpdateCallback(winnerBigPhoto);

        this.loserName.text = loser.name;
        this.loserPoints.text = loserScore.ToString();
        loser.AddPictureUpdateCallback(loserPhoto);
    }
}
