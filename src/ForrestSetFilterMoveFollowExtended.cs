/*
 * Adds a reference to another extended move filter, a step count and a copy flag.
 */
using UnityEngine;

public class ForrestSetFilterMoveFollowExtended : ForrestSetFilterMoveExtended 
{
	public ForrestSetFilterMoveExtended forrestSetFilterMoveExtended;

	public int numberOfStepsToCopy = 5;
	public bool copyMove = true;
}
