/*
 * After delayTimeToStop seconds from Start, freezes layout by disabling the UIStretch on this
 * object. When stopChilds is set, it also disables every stretch under it. When disableAnchor is
 * set, the UIAnchor on each of these objects is disabled too.
 */
using UnityEngine;

public class StopStretch : MonoBehaviour {
	public float delayTimeToStop = 0;
	public bool stopChilds = true;
	public bool disableAnchor = false;

	void Start()	{
		Invoke ("StopStretchNow", delayTimeToStop);
	}
	
	public void StopStretchNow() {
        UIStretch m_stretch = gameObject.GetComponent<UIStretch>();
		if(m_stretch != null) {
            m_stretch.enabled = false;
        }
        // The root's anchor is handled whether or not stopChilds is set.
        DisableAnchor(gameObject, disableAnchor);
        if (stopChilds)
        {
            StopStretchNow(gameObject);
        }
	}

    public void DisableAnchor(GameObject gameObject, bool _disableAnchor)
    {
        // Does nothing unless asked, and every caller passes the disableAnchor field.
        if (_disableAnchor)
        {
            UIAnchor m_anchor = gameObject.GetComponent<UIAnchor>();
            if (m_anchor != null)
            {
                m_anchor.enabled = false;
            }
        }
    }

    public void StopStretchNow(GameObject gameObject)
    {
        // The result includes this object's own stretch, which is skipped by comparing game
        // objects.
        UIStretch[] objs = gameObject.GetComponentsInChildren<UIStretch>();
        foreach (UIStretch obj in objs)
        {
            if (obj != null && obj.gameObject != gameObject)
            {
                obj.enabled = false;
                DisableAnchor(obj.gameObject, disableAnchor);
                // objs already holds every descendant, so this recursion visits deeper stretches
                // again and disables them a second time.
                this.StopStretchNow(obj);
            }
        }
    }

    public void StopStretchNow(UIStretch uiStretch) {
        UIStretch[] objs = uiStretch.GetComponentsInChildren<UIStretch>();
		foreach(UIStretch obj in objs) {
			// Here components are compared, so only uiStretch itself is skipped.
			if (obj != null && obj != uiStretch) {
				obj.enabled = false;
				DisableAnchor(obj.gameObject, disableAnchor);
                StopStretchNow(obj);
			}
		}
	}
}
