using UnityEngine;

/// <summary>
/// A car obstacle's crash animation, played when Forrest runs into it.
/// </summary>
public class UtilCar : MonoBehaviour
{
	public void PlayAnimation()
	{
		if (animation != null)
		{
			animation.Play();
		}
	}
}
