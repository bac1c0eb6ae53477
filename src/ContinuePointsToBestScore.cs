/*
 * Fills this label and a companion localized label when the continue screen opens. In map mode it
 * shows how much of the level's quantity is still needed for the next goal worth reaching.
 * Otherwise, or when no such goal remains, it shows how many points separate this run from the
 * saved best score, or the run's score as a new record.
 */
using UnityEngine;

public class ContinuePointsToBestScore : MonoBehaviour
{
	public UILocalize maxScoreText;

	public void OnEnable ()
	{
		UILabel label = GetComponent <UILabel> ();
		
		Score scoreScript = SceneAssembler.GetInstance ().GetScoreScript ();
		int actualPoint = scoreScript.ScoreValue;
		int bestScore = PlayerSaveGame.GetInstance ().GetScore ();
		int pointsToBestScore = bestScore - actualPoint;
		
		if (MapLevelManager.Instance.modeMap) {
			float actualCounter = MapLevelManager.Instance.targetCounter;
			Vector3 goals = MapLevelManager.Instance.pedestal.goal;
			
			float minNextTarget = 0;
			
			// Picks the first of the three goals not yet reached, with -1 meaning all three are
			// passed. Example: goals (100, 200, 300) and counter 150 give 200.
			if (actualCounter < goals [0])
				minNextTarget = goals [0];
			else if (actualCounter < goals [1])
				minNextTarget = goals [1];
			else if (actualCounter < goals [2])
				minNextTarget = goals [2];
			else
				minNextTarget = -1f;

			// only update min target if the quant reached is better than the best quant
			int feathers = MapLevelManager.Instance.pedestal.GetMaxFeathersCollected ();
			// Raises the target to the goal after the best feather count already held. Example:
			// counter 150 with 2 feathers gives max(200, 300) = 300, so the label shows 150. With
			// 3 feathers or all goals passed, 0 routes to the score branch.
			if (feathers != 3 && minNextTarget != -1f) {
				minNextTarget = minNextTarget > goals [feathers] ? minNextTarget : goals [feathers];
			} else {
				minNextTarget = 0;
			}

			if (minNextTarget != 0f) {
				label.text = DataUtils.GetFormattedQuantityByLevelType (minNextTarget - actualCounter, MapLevelManager.Instance.pedestal.levelType);
				maxScoreText.key = string.Empty;
				maxScoreText.GetComponent<UILabel>().text = string.Format (Localization.Get ("continue_to_get_more"), label.text, Localization.Get (MapLevelManager.Instance.pedestal.levelType.ToString () + "_short"));
			} else {
				// Zero or below means the run ties or beats the best; best 500 and score 520 give
				// -20, so 520 is shown as a new record.
				if (pointsToBestScore <= 0) {
					label.text = actualPoint.ToString ();
					maxScoreText.key = "new_record";
					maxScoreText.OnLocalize ();
				} else {
					label.text = pointsToBestScore.ToString ();
					maxScoreText.key = "points_to_reach_your_best_run";
					maxScoreText.OnLocalize ();
				}
			}
		} else if (pointsToBestScore <= 0) {
			label.text = actualPoint.ToString ();
			maxScoreText.key = "new_record";
			maxScoreText.OnLocalize ();
		} else {
			label.text = pointsToBestScore.ToString ();
			maxScoreText.key = "points_to_reach_your_best_run";
			maxScoreText.OnLocalize ();
		}
	}
}
