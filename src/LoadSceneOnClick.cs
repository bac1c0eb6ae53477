/*
 * OnClick loads the scene named levelName; a null or empty name does nothing.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour 
{
	public string levelName;

	public void OnClick()
	{
		if(!string.IsNullOrEmpty(levelName))
		{
			Application.LoadLevel(levelName);
		}
	}
}
