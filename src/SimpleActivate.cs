/*
 * Activate and Deactivate switch targetGameobject on or off; with no target, they only log a
 * warning naming this object.
 */
using UnityEngine;

public class SimpleActivate : MonoBehaviour 
{
	public GameObject targetGameobject;

	public void Activate()
	{
		if(targetGameobject)
		{
			targetGameobject.SetActive(true);
		}
		else
		{
			Debug.LogWarning(name+", SimpleActivate component: targetGameobject is null");
		}
	}

	public void Deactivate()
	{
		if(targetGameobject)
		{
			targetGameobject.SetActive(false);
		}
		else
		{
			Debug.LogWarning(name+", SimpleActivate component: targetGameobject is null");
		}
	}
}
