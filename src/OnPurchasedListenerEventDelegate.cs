/*
 * Adapts an EventDelegate to the purchase callback: the delegate runs only when the purchase went
 * through, and any other result is ignored.
 */
using UnityEngine;
public class OnPurchasedListenerEventDelegate : OnPurchasedListener
{
    private EventDelegate eventDelegate;

    public OnPurchasedListenerEventDelegate(EventDelegate eventDelegate)
    {
        this.eventDelegate = eventDelegate;
    }

    public override void OnPurchased (bool isBuy)
    {
        if(isBuy)
        {
            this.eventDelegate.Execute();
        }
    }
}
