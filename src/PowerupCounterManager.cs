/*
 * Runs the HUD power-up timer bar for two slots, a standard item and a power-up, each holding a
 * start and end time. RegisterItem stores the interval in the slot picked by ConvertType and makes
 * it either current or queued as next. The Countdown coroutine then shows 1 minus progress each
 * frame, moves to the next slot when the current one expires, and hides the bar when none remain.
 * ResetCountdown ends the coroutine on its next frame.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PowerupCounterManager : MonoBehaviour 
{
	private const int STANDARD_ITEM		= 1;
	private const int POWER_UP			= 2;

	private int actualItem				= 0;
	private int nextItem				= 0;

	private bool inCoroutine			= false;
	private bool abortCountdown			= false;

	private List<Vector2> registeredItemsStartEnd = new List<Vector2>();

	/// <summary>
	/// This is the reciprocal of the current duration: start 10 and end 15 give 0.2, so at time 12
	/// progress is 0.4 and the bar shows 0.6.
	/// </summary>
	private float startEndRelation 		= 0;

	private Vector2 standardItem 		= new Vector2();
	private Vector2 powerUp				= new Vector2();

	public void RegisterItem(float duration, int itemType)
	{
		float start 					= Time.time;
		float end						= start + duration;
		
		// add definitively
		if(!inCoroutine)
		{
			actualItem					= AddNewItem(itemType, start, end);
			StartCoroutine("Countdown");
			
		}
		else
		{	
			// A later-ending item in the other slot waits as next.
			if(actualItem != 0 && (end > ActualCountdown().y && ConvertType(itemType) != actualItem))
			{
				nextItem					= AddNewItem(itemType, start, end);
			}
			else if(end != ActualCountdown().y)
			{
				// Otherwise the new item becomes current. If it reuses the current slot, that slot
				// was overwritten, so next is cleared.
				nextItem					= actualItem;
				
				actualItem					= AddNewItem(itemType, start, end);
				
				if(actualItem == nextItem)
				{
					nextItem				= 0;
				}
				
				startEndRelation 			= 1 / (ActualCountdown().y - ActualCountdown().x);
			}
		}
	}

	private int AddNewItem(int itemType, float time, float end)
	{

		if(ConvertType (itemType) == POWER_UP){
			powerUp = new Vector2(time, end);
			return POWER_UP;
		} else {
			standardItem = new Vector2(time, end);
			return STANDARD_ITEM;
		}
	}

	public int ConvertType(int itemType)
	{
		if(itemType == 4 || itemType == 0 ||itemType == 1 || itemType == 2)
			return POWER_UP;
		
		return STANDARD_ITEM;
	}
	
	public void StopItemCountdown(int itemType)
	{
		if(inCoroutine){
			if(actualItem == ConvertType(itemType))
			{
				actualItem					= nextItem;
				nextItem					= 0;
				
				// With no next item, ActualCountdown is (0,0), the relation becomes infinite, and
				// Countdown hides the bar on its next frame.
				startEndRelation 			= 1 / (ActualCountdown().y - ActualCountdown().x);
				
			}
			else 
				if(nextItem == ConvertType(itemType))
			{
				nextItem					= 0;
			}
		}
	}

	private Vector2 ActualCountdown()
	{
		if(actualItem == STANDARD_ITEM)
			return standardItem;
		else
			if(actualItem == POWER_UP)
				return powerUp;
		else
			return new Vector2(0,0);
	}

	private IEnumerator Countdown()
	{
		inCoroutine					= true;
		
		startEndRelation			= 1 / (ActualCountdown().y - ActualCountdown().x);
		
		while(true)
		{
			if(abortCountdown)
			{
				GUIManager.GetInstance().ShowPowerUp(false, 0);
				break;
			}
			
			float progress			= (Time.time - ActualCountdown().x) * startEndRelation;
			
			if(progress >= 1)
			{
				if( actualItem != nextItem)
				{
					actualItem		= nextItem;					
					startEndRelation = 1 / (ActualCountdown().y - ActualCountdown().x);
				}
				else
				{
					GUIManager.GetInstance().ShowPowerUp(false, 0);
					break;
				}
			}
			else
			{
				GUIManager.GetInstance().ShowPowerUp(true, (1 - progress));				
			}
			
			yield return null;
		}
		
		abortCountdown			= false;
		
		registeredItemsStartEnd.Clear ();
		
		actualItem 				= 0;
		nextItem 				= 0;
		
		
		inCoroutine				= false;
	}

	public void ResetCountdown()
	{
		if(inCoroutine == true)
		{
			abortCountdown 			= true;
		}
	}

}
