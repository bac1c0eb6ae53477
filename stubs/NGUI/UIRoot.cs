// Stand-in for NGUI's UIRoot: the top of a UI, scaling the screen to a fixed virtual height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;

	public float pixelSizeAdjustment
	{
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}
}
