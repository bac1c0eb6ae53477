/*
 * Keeps only the UI root at activeIndex visible and lets a caller step through the roots in a
 * loop. A null or empty array makes both methods do nothing.
 */
using UnityEngine;

public class ActivateUIRoot : MonoBehaviour {

    public int activeIndex;
    public UIRoot[] rootsToActivate;

    private void Start()
    {
        if (rootsToActivate == null || rootsToActivate.Length == 0)
            return;

        // Every root except the one at activeIndex is hidden; if activeIndex is outside the array,
        // all of them end up hidden.
        for (int i = 0; i < rootsToActivate.Length; i++)
        {
            if (i != activeIndex)
            {
                rootsToActivate[i].gameObject.SetActive(false);
            }
            else
            {
                rootsToActivate[i].gameObject.SetActive(true);
            }
        }
    }

    public void ActivateNext()
    {
        if (rootsToActivate == null || rootsToActivate.Length == 0)
            return;

        rootsToActivate[activeIndex].gameObject.SetActive(false);
        activeIndex++;

        // Wraps to the first root: with 3 roots and activeIndex 2, the next call hides root 2 and
        // shows root 0.
        if (activeIndex >= rootsToActivate.Length)
            activeIndex = 0;
        rootsToActivate[activeIndex].gameObject.SetActive(true);
    }

}
