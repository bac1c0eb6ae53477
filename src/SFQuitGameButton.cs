/*
 * Exposes QuitGame, which closes the application.
 */
using UnityEngine;

public class SFQuitGameButton : MonoBehaviour {
	
	private void Start () {
	
	}
	
	private void Update () {
	
	}

	public void QuitGame()
	{
		Application.Quit();
	}
}
