/*
 * Adds a reset of the linked animator on top of the base reset.
 */
using UnityEngine;
public class ForrestSetFilterJughead : ForrestSetFilter
{
    public Animator jugheadAnimator;

    public override void ForrestReset()
    {
        base.ForrestReset();

        if (jugheadAnimator)
        {
            // Fires the trigger only when an animator is assigned.
            jugheadAnimator.SetTrigger("ResetJughead");
        }
    }
}
