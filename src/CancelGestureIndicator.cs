/*
 * Cancels the linked gesture indicator whenever a collider enters this trigger, then re-enables
 * this object's BoxCollider one second later.
 */
using UnityEngine;

public class CancelGestureIndicator : MonoBehaviour {

    public ShowGestureIndicator actualShowGestureIndicator;

    void OnTriggerEnter(Collider other)
    {
        if (actualShowGestureIndicator != null)
        {
            actualShowGestureIndicator.Cancel();
        }
        // The collider re-enable is scheduled on every trigger entry, even when no indicator is
        // linked.
        Invoke("Reset", 1);
    }

    public void Reset()
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = true;
        }

    }
}
