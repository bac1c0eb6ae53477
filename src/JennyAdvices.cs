/*
 * Shows an advice bubble on start. The localized advice key is picked by how many times the player
 * has entered, and the bubble stays hidden when that key has no text.
 */
using UnityEngine;


public class JennyAdvices : MonoBehaviour {

	public UILabel jennyText;
	UILocalize keyText;
	public UISprite jenny;

	void Start () {
		jenny.gameObject.SetActive(false);
		keyText = jennyText.gameObject.GetComponent<UILocalize>();

		int enterTimes = PlayerSaveGame.GetInstance().GetTimesEntered();
		// Advice starts from the third entry. Counts above 20 wrap, so 25 gives index 5 and 40
		// gives 0, while exactly 20 stays 20.
		if (enterTimes > 2) {
			if (enterTimes > 20) {
				enterTimes %= 20;
			}
			keyText.key = Constants.KEYS_ADVICES[enterTimes];
			string text = null;
			text = Localization.Get(keyText.key);

			if (text.Equals(string.Empty)) {
				jenny.gameObject.SetActive(false);
			} else {
				jenny.gameObject.SetActive(true);
			}
		}
	}
}
