/*
 * Plays or stops the filter set's audio according to enableDisable[index]; an index outside the
 * array does nothing.
 */
using UnityEngine;

public class EnableSoundMoveActionExtended : ForrestSetFilterAction  
{
	public bool[] enableDisable;

	public override void Action (int index)
	{
		ForrestSetFilter set = GetSet();
		
		if (enableDisable.Length > index && index >= 0)
		{
			if (enableDisable[index] == true)
				set.audio.Play();	
			else
				set.audio.Stop();	
		}
	}
}
