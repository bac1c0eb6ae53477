/*
 * When its text becomes visible, it shows the next daily challenge letter. If the manager returns
 * a space, it hides the parent object instead.
 */
using UnityEngine;

public class DailyChallengeLetter : MonoBehaviour {

	void OnBecameVisible()
	{
		TextMesh dailyChallengeWord = GetDailyChallengeWord();
		char letter = NewDailyChallengeManager.Instance.GetNextLetter();
		
		if(!letter.Equals(' '))
		{
			dailyChallengeWord.text = letter.ToString();
		}
		else
		{
			transform.parent.gameObject.SetActive(false);
		}
	}

	private TextMesh GetDailyChallengeWord()
	{
		return GetComponent<TextMesh>();
	}
}
