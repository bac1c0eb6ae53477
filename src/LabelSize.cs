/*
 * Holds font sizing settings, but enabling it does nothing.
 */
using UnityEngine;

public class LabelSize : MonoBehaviour
{
	public bool sizeFontBasedOnHeight = false;
	public float sizePercentage = 0.1f;
	private int fontSize;

    public void OnEnable()
    {
    }
}
