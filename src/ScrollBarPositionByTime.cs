/*
 * Animates the child scroll bar named "ScrollBar" from initValue toward finalValue, starting after
 * initDelay. Each step runs 0.01 seconds after the previous one, and the step size shrinks by a
 * factor of 1.05 per call. Nothing runs if the scroll bar is not found.
 */
using UnityEngine;

public class ScrollBarPositionByTime : MonoBehaviour
{
    public float initDelay = 0.5f;
    public float initValue;
    public float finalValue;
    private float actualValue;
    private UIScrollBar scrollBar;
    private bool upDirection = true;
    private float moveVelocity = 0.05f;

    public void Start()
    {
        scrollBar = ObjectFinder.Find<UIScrollBar>(gameObject, "ScrollBar");
        if (scrollBar != null)
        {
            actualValue = initValue;
            upDirection = finalValue > initValue;
            Invoke("RepositionNow", initDelay);
        }
    }

    public void RepositionNow()
    {
        // Decay stops near 0.0005: the first step is 0.05 / 1.05 ≈ 0.0476, and the steps get
        // smaller from there.
        if (moveVelocity > 0.0005f)
        {
            moveVelocity = moveVelocity / 1.05f;
        }

        // The value is written to the bar before it is compared with finalValue. The last applied
        // value is therefore the first one to reach or pass the target.
        actualValue = upDirection ? actualValue + moveVelocity : actualValue - moveVelocity;
        scrollBar.value = actualValue;

        if (upDirection)
        {
            if (actualValue < finalValue)
            {
                Invoke("RepositionNow", 0.01f);
            }
        }
        else
        {
            if (actualValue > finalValue)
            {
                Invoke("RepositionNow", 0.01f);
            }
        }
    }
}
