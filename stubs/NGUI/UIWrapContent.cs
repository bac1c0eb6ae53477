// Stand-in for NGUI's UIWrapContent: lines its children up along x, one item size apart.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	void Start()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(i * itemSize, 0f, t.localPosition.z);
		}
	}
}
