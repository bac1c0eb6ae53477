using UnityEngine;

/// <summary>
/// HOW TO USE:
/// Just put this script on any game object and will be active/inactive if the easter egg has been discovered or not = RIO
/// </summary>
public class ActiveIfRio : MonoBehaviour
{
	public void OnEnable ()
	{
		// Hides the object, so this only runs again when something else enables it.
		bool rioEasterEggDiscovered = ForrestCarnivalSetGeneratorManager.GetInstance (null).CarnivalActivated;
		gameObject.SetActive (rioEasterEggDiscovered);
	}
}
