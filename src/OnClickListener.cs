/*
 * Defines an OnClick method that, when called, does nothing.
 */
using UnityEngine;

public class OnClickListener : MonoBehaviour {
	void OnClick () {

	}
}
