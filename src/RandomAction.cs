using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks indices in [0, max) for a listener and tries not to repeat one until all have been used.
/// The number lists and use counts are static and shared by every instance.
/// </summary>
public class RandomAction
{
	/// <summary>
	/// Marks both "no number" and "no current list".
	/// </summary>
	const int SEARCH_FINISHED = -1;

	int actualIndexInActualList = 0;
	int actualListIndex = SEARCH_FINISHED;

	RandomActionListener randomActionListener = null;

    public RandomAction(RandomActionListener _randomAction)
    {
        randomActionListener = _randomAction;
    }

    static List<List<int>> randomNumbersLists = new List<List<int>>();
	static List<int> listUsed = new List<int>();
	/// <summary>
	/// A new list is started when a list's use count hits 4, 9, 14 … 49. At 50 or more the list is
	/// replaced.
	/// </summary>
	static int TIMES_TO_CHANGE_LIST = 5;
	static int MAX_TIMES_TO_USE_A_LIST = 50;

	static int randomSeed = 1;

	/// <summary>
	/// Reseeds Unity's global Random on every call, which also affects other Random users. The seed
	/// grows by deltaTime in ms, so 0.016 s adds 16. Under 1 ms it stays put and the same seed is
	/// reused.
	/// </summary>
	public static int ExecuteRandom(int min, int max)
	{
		Random.seed = randomSeed;
		randomSeed = randomSeed + ((int)(Time.deltaTime*1000));
		// The int Range excludes max, while the float overload below includes it.
		return Random.Range(min, max);
	}

	public static float ExecuteRandom(float min, float max)
	{
		Random.seed = randomSeed;
		randomSeed = randomSeed + ((int)(Time.deltaTime*1000));
		return Random.Range(min, max);
	}
	
	/// <summary>
	/// Tries each index once, starting at a random one and wrapping around. With max 4 and start 2
	/// the order is 2, 3, 0, 1. Returns null when the listener rejects all of them.
	/// </summary>
	public object ExecuteSimpleRandom(int _maxValue, object arg)
    {
        object returnObject = null;

		Random.seed = randomSeed;
		randomSeed = randomSeed + ((int)(Time.deltaTime*1000));
		int randomIndex = Random.Range(0, _maxValue);
		int originalRandom = randomIndex;

		bool begun = true;
		while(begun || originalRandom != randomIndex)
		{
			//Checking if the last row was already done
			int numValue = randomIndex;
			
			//Returning if the list finished or no items are in the list
			//this method cannot create a new random in this level, it could create another list
			//to throw soon again this method for a new random only if the lists are over
            if(numValue == SEARCH_FINISHED)
			{
				break;
			}

			returnObject = randomActionListener.OnRandomActionListener(numValue, arg);
			
			//if has obstacle, is the chosen one.
            if(returnObject != null)
			{
				break;
			}

			//(Change for)next number at the list
			randomIndex++;
			
			//Control the limits of the numbers are not exceed the array limits
			if(randomIndex >= _maxValue)
			{
				randomIndex = 0;
				begun = false;
			}
		}
		
        return returnObject;
    }

	/// <summary>
	/// Draws unused numbers until the listener accepts one or the list runs out, then falls back to
	/// a full sweep. A null result therefore means every index was rejected.
	/// </summary>
	public object ExecuteCachedRandom(int _maxValue, object arg)
    {
        object returnObject = null;

		while(returnObject == null)
		{
			//Calculate a random number
			int randomNumber = CalculateRandom(_maxValue);
			
			//Returning if the list finished or no items are in the list
			//this method cannot create a new random in this level, it could create another list
			//to throw soon again this method for a new random only if the lists are over
            if(randomNumber == SEARCH_FINISHED)
			{
				break;
			}
			
			returnObject = randomActionListener.OnRandomActionListener(randomNumber, arg);
            if(returnObject != null)
			{
				break;
			}
		}

		//if obstacle is finded, that's the obstacle. else print a random to don't stop the runner.
        if(returnObject == null)
		{
			returnObject = ExecuteSimpleRandom(_maxValue, arg);
		}
		
        return returnObject;
    }
	
	/// <summary>
	/// Replays numbers already in the current list first, then draws new ones. Returns
	/// SEARCH_FINISHED when no list is available.
	/// </summary>
	public int CalculateRandom(int _maxValue)
	{
		int randomNumber = SEARCH_FINISHED;

		//Get the actual List of numbers
		List<int> actualList = GetActualList();
		
		//Return if this list have a number to give back
		if(actualList != null)
		{
			//There's a number in the list, return it and change index to the next number
			if(actualIndexInActualList < actualList.Count)
			{
				randomNumber = actualList[actualIndexInActualList];
				actualIndexInActualList++;
			}
			else//if this list is over we need to create another list and return a new number
			{
				randomNumber = addRandomIntoList(actualList, _maxValue);
			}
		
		}
		
		return randomNumber;
	}
	
	/// <summary>
	/// Makes up to max + 1 draws looking for a number not yet in the list and appends it. It can
	/// return SEARCH_FINISHED while the list still has room if every draw hits a duplicate.
	/// </summary>
	public int addRandomIntoList(List<int> _actualList, int _maxValue)
	{
		int randomNumber = SEARCH_FINISHED;

		//rango mas 1 para reintentar conseguir siempre el numero
        for(int loopBegin = _maxValue + 1;	loopBegin > 0;	loopBegin--)
		{
			int randomTry = Random.Range(0, _maxValue);
			if(!_actualList.Contains(randomTry))
			{
				randomNumber = randomTry;
				_actualList.Add(randomTry);
				break;
			}

			//Returning if the list finished, no list is created, because if the list is over 
			//we need to create always another one to don't slow down the game
            if(_actualList.Count >= _maxValue)
			{
				// A full list clears the current index so the next call picks or creates another
				// list.
				actualListIndex = SEARCH_FINISHED;
				break;
			}
		}

		return randomNumber;
	}

	public string PrintList(List<int> actualList)
	{
		string textToPrint = "List:::>> ";

		foreach(int number in actualList)
		{
            textToPrint = textToPrint + " ," + number;
		}

		return textToPrint;
	}

	/**
	 * Get the actual list we need to use for numbers, return null when no list is available
	 * \return The actual List for numbers randoms
	 */
	public List<int> GetActualList()
	{
		List<int> actualList = null;

		// The index is recomputed only after the current list is finished.
		if(actualListIndex == SEARCH_FINISHED)
		{
			actualListIndex = CalculateActualListIndex();
		}

		if(actualListIndex != SEARCH_FINISHED)
		{
			if(actualListIndex < randomNumbersLists.Count)
			{
				actualList = randomNumbersLists[actualListIndex];
			}
			else
			{
				Debug.Log("[WARNING] There is no list for the actual list index: " + actualListIndex);
			}
		}

		return actualList;
	}

	/**
	 * Init a list and add it in the list of lists. We'll use this list to never repeat a random
	 * until the list gets full and all the numbers were used.
	 * \return The index of the new list added
	 */
	public int InitNewRandomNumbersList()
	{
		List<int> newList = new List<int>();
		randomNumbersLists.Add(newList);
		// listUsed runs parallel to randomNumbersLists, and both must grow and shrink together.
		listUsed.Add(0);
		return randomNumbersLists.Count - 1;
	}

	/**
	 * Calculate the actual list index depending on the lists available
	 */
	public int CalculateActualListIndex()
	{
		int newIndex = SEARCH_FINISHED;

		if(randomNumbersLists.Count == 0)
		{
			newIndex = InitNewRandomNumbersList();
		}

		if(newIndex == SEARCH_FINISHED)
		{
            // Picks an existing list at random and checks its use count. If neither rule applies,
            // the picked list is reused.
            int randomIndex = Random.Range(0, randomNumbersLists.Count);
            int timesList = listUsed[randomIndex];

            if(timesList % TIMES_TO_CHANGE_LIST == TIMES_TO_CHANGE_LIST - 1)
            {
                listUsed[randomIndex] = timesList + 1;
                newIndex = InitNewRandomNumbersList();
            }
            else if(timesList >= MAX_TIMES_TO_USE_A_LIST)
            {
                // Removing a list shifts the later list indices down by one.
                listUsed.RemoveAt(randomIndex);
                randomNumbersLists.RemoveAt(randomIndex);
                newIndex = InitNewRandomNumbersList();
            }
            else
            {
                newIndex = randomIndex;
            }
        }

        // Counts one use of the list handed out, so a new list starts at 1.
        if(newIndex != SEARCH_FINISHED)
        {
            int timesList = listUsed[newIndex];

            listUsed[newIndex] = timesList + 1;
        }

		return newIndex;
	}
}
