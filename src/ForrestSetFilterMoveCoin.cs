/*
 * Also repositions the attached Coin after the base move repositioning.
 */
using UnityEngine;

public class ForrestSetFilterMoveCoin : ForrestSetFilterMove
{
    public override void Reposition()
    {
        
        base.Reposition();
        GetComponent<Coin>().Reposition();
    }
}
