/*
 * Every frame, moves this object's local position according to the selected character name. The
 * kid characters get a downward offset and Bubba an upward one.
 */
using UnityEngine;

public class KidsCap : MonoBehaviour {

	private string characterName;
	
	private Vector3 offsetKids = new Vector3(0f, -0.1f, 0f);
	private Vector3 offsetBubba = new Vector3(0f, 0.07f, 0f);
	
	void Start () {
	
	}
	
	void Update () {

		// For any other name the position is left as last set. It is not reset when the character
		// changes.
		characterName = CharactersManager.selectedCharacterName;

		// Kids
		if (characterName.Equals("character_title_badkid_3") ||
			characterName.Equals("character_title_badkid_2") ||
			characterName.Equals("character_title_badkid_1") ||
			characterName.Equals("character_title_forrest_kid")) {
			transform.localPosition = offsetKids;
		}
		
		// Bubba
		if (characterName.Equals("character_title_bubba")) {
			transform.localPosition = offsetBubba;
		}
	}
}
