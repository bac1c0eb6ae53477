/*
 * Runs the five-second continue countdown. Each Begin starts a ClockTimerTween on this object and
 * hangs a GameOverListener on its finish, which ends the run unless a sale is on. StopListener
 * removes the finish listeners so the countdown can end without a game over.
 */
using UnityEngine;

public class TimerContinue : MonoBehaviour {
	
	private ClockTimerTween clockTimerTween = null;
	
	public void OnEnable(){
		// Starts the countdown whenever the object becomes active, in addition to explicit Begin
		// calls.
		Begin ();
	}

	public void Begin(){
		clockTimerTween = ClockTimerTween.Begin(this.gameObject, 5f, true);
		clockTimerTween.onFinished.Add (new GameOverListener ());

	}

	public void StopListener() {
		if(clockTimerTween != null) {
			clockTimerTween.onFinished.Clear();
		}
	}
	
	public static void UpdateGameOverCompleteInfo() {
		Score scoreScript = SceneAssembler.GetInstance ().GetScoreScript ();
		int actualPoint = scoreScript.ScoreValue;
		int bestScore = PlayerSaveGame.GetInstance().GetScore();
		// Only a score reaching at least the best is passed on, and anything below sends -1.
		// Example: with best 800, score 500 gives -1, while 800 or 900 is passed as is.
		if (bestScore > actualPoint) {
			actualPoint = -1;
		}
		SFGameOverCompleteInfoManager.Instance.EndGame(actualPoint);
		// After EndGame has saved a new best, so the best posted is this run's.
		FacebookGameChallengeManager.Instance.NotifyGameFinished(scoreScript.ScoreValue);
		// A challenge run's result screen, opened by NotifyGameFinished, stays; its buttons lead on.
		GUIManager.GUIInterface shown = GUIManager.GetInstance().ActualMenu;
		if (shown != GUIManager.GUIInterface.GUI_FACEBOOK_END_CHALLENGE && shown != GUIManager.GUIInterface.GUI_FACEBOOK_SCORE_AND_OPONENT_TURN) {
			SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface(true);
		}
	}

	public class GameOverListener : EventDelegate
	{
		public override bool Execute ()
		{
			if (!GUIManager.GetInstance().IsSaleEnable()) {
				UpdateGameOverCompleteInfo();
			}
			// Returns true whether or not the game over ran.
			return true;
		}
	}
}
