/*
 * Each time it is enabled, paints a row of letter tiles from NewDailyChallengeManager's current
 * word and letter index. Tiles before the index get the ON sprite and white text, and the rest get
 * the OFF sprite. Each tile's child label shows the uppercased character at its position, or
 * nothing past the word's end.
 */
using UnityEngine;

public class FillGUIDailyChallengeLetters : MonoBehaviour {

	private const int ACTUAL_WORD = 0;
	private const int ACCOMPLISHED_WORD = 1;

	private const string SPRITE_NORMAL = "UI_DailyChallenge_Letters_OFF";
	private const string SPRITE_ACCOMPLISHED = "UI_DailyChallenge_Letters_ON";

	public UISprite[] spritesBackgroundLetters;
    public bool mapMode = false;

	void OnEnable() {
		string wordToShow = NewDailyChallengeManager.Instance.GetActualWord();
		// When no tiles are assigned, they are gathered with ObjectFinder.Find from this object.
		if (spritesBackgroundLetters == null || spritesBackgroundLetters.Length == 0) {
			spritesBackgroundLetters = ObjectFinder.Find<UISprite> (this.gameObject);
		}
		string accomplishedWords = wordToShow.ToUpper();
		int actualLetterIndex = NewDailyChallengeManager.Instance.GetActualLetterIndex();

		for (int i = 0; i < spritesBackgroundLetters.Length; i++) {
            UILabel auxLabel = spritesBackgroundLetters[i].GetComponentInChildren<UILabel>();
			if (i < actualLetterIndex) {
				// Completed
				spritesBackgroundLetters[i].spriteName = SPRITE_ACCOMPLISHED;
				if (auxLabel != null) {
					auxLabel.color = Color.white;	
				}
			}
			else {
				// Not completed letters
				spritesBackgroundLetters[i].spriteName = SPRITE_NORMAL;
                if (auxLabel != null) {
                    // Map mode keeps pending letters white; otherwise they use COLORS[4].
                    auxLabel.color = this.mapMode ? Color.white : Constants.COLORS[4]; // Grey
                }
			}
			if (accomplishedWords.Length > i) {
				spritesBackgroundLetters[i].GetComponentInChildren<UILabel>().text = accomplishedWords.Substring(i, 1);
			}
			else {
				spritesBackgroundLetters[i].GetComponentInChildren<UILabel>().text = string.Empty;
			}
		}
	}

	public void ForrestReset() {
		OnEnable ();
	}
}
