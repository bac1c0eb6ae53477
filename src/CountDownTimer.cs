/*
 * Counts down whole seconds on a label from each enable, then shows resumeMenu and hides ingameGUI
 * once.
 */
using UnityEngine;

public class CountDownTimer : MonoBehaviour {
	public GameObject resumeMenu;
	public GameObject ingameGUI;
	public int availableTime = 10;

	private float initialTime;
	private bool stop = false;
	private UILabel myLabel;

	private void Reset () {
		availableTime = 10;
	}

	void Awake () {
		myLabel = GetComponent <UILabel> ();
	}

	void FixedUpdate () {
		if (!stop) {
			// The value is rounded up, so with availableTime 10 and 3.2 s elapsed the label shows
			// 7.
			int timeLeft =  Mathf.CeilToInt(availableTime - (Time.time - initialTime));
			myLabel.text = "Continue? " + timeLeft.ToString();

			if (timeLeft == 0) {
				// Setting stop keeps the menu switch from repeating on later frames.
				stop = true;
				if (resumeMenu != null)
					resumeMenu.SetActive (true);
				if (ingameGUI != null)
					ingameGUI.SetActive (false);
			}

		}
	}

	void OnEnable () {
		myLabel.text = "Continue? " + availableTime.ToString ();
		initialTime = Time.time;
		stop = false;
	}


}
