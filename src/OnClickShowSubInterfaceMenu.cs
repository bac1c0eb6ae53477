/*
 * Switches sub-menus on click. At Start it adds an action that deactivates every listed object and
 * then activates the single target.
 */
using UnityEngine;

public class OnClickShowSubInterfaceMenu : MonoBehaviour
{
		
		public GameObject[] gameObjectToDisable;
		public GameObject gameObjectToEnable;

		// Use this for initialization
		void Start ()
		{
				ZalsaVelUIButton zalsaVelUIButton = GetComponent<ZalsaVelUIButton> ();
		 
				zalsaVelUIButton.onClick.Add (new EventDelegateShowMenu (gameObjectToDisable, gameObjectToEnable));
		}
		 
	
		public class EventDelegateShowMenu : EventDelegate
		{
				public GameObject[] gameObjectsToDisable;
				public GameObject gameObjectToEnable;
		
				public EventDelegateShowMenu (GameObject[] _gameObjectsToDisable, GameObject _gameObjectToEnable)
				{ 
						gameObjectsToDisable = _gameObjectsToDisable; 
						gameObjectToEnable = _gameObjectToEnable;
				}
		
				/// <summary>
				/// Disabling runs before enabling, so a target that also appears in the disable
				/// list still ends up active. A null array or target is skipped, but a null entry
				/// inside the array throws.
				/// </summary>
				public override bool Execute ()
				{
						if (gameObjectsToDisable != null) {
								foreach (GameObject gameObject in gameObjectsToDisable) {
										gameObject.SetActive (false);
								}
						}
						if (gameObjectToEnable != null) {
								gameObjectToEnable.SetActive (true);
						}
						return true;

				}
		}
}
