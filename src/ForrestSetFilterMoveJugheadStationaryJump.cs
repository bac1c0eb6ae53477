/*
 * Declares a ForrestSetFilter subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class ForrestSetFilterMoveJugheadStationaryJump : ForrestSetFilter 
{

}
