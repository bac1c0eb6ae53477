/*
 * Adds a rewind of the barrier animation to the base reset.
 */
using UnityEngine;

public class ForrestSetFilterRailroad : ForrestSetFilter
{
    public Animation barrierAnimation;
    
    public override void ForrestReset()
    {
        base.ForrestReset();
        AnimatedResettableObject.ResetDefaultAnimation(barrierAnimation);
    }
}
