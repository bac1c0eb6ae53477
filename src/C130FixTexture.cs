/*
 * On trigger entry, asks the scenery manager to initialise assets for the current scenery.
 */
using UnityEngine;

public class C130FixTexture : MonoBehaviour 
{
	private void OnTriggerEnter()
	{
		ForrestSceneryManager.GetInstance().InitNextSceneryAssets(ForrestSceneryManager.GetInstance().GetActualScenery(false));
	}
}
