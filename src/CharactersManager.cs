/*
 * Loads character prefabs from Resources on demand, keeps the instances in a pool, and activates
 * the one whose name matches SceneAssembler's current character, handing its Animator back to
 * SceneAssembler. Awake reads the chosen name and sets the static dress flags and the set
 * generator's carnivalHelmet. An independence outfit is swapped for the default character when the
 * config does not enable that content. RefreshSelectedCharacter deactivates the previously active
 * pooled character when the name changes, recomputes the flags, activates the new one and notifies
 * the initial transition script and the items manager. RemoveUnusedCharacters destroys every
 * pooled object except the selected one, then this component.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CharactersManager : MonoBehaviour
{

	/// <summary>
	/// Fallback character name used when an independence outfit is selected but disabled in config.
	/// </summary>
	private const string FORREST_DEFAULT = "character_title_normal_forrest";

	public const string CHARACTERS_PATH = "GameResources/Characters/";

	private List<GameObject> charactersPool;

    /// <summary>
    /// Static, so it can be read without an instance; Awake and RefreshSelectedCharacter keep it in
    /// step with SceneAssembler.
    /// </summary>
    public static string selectedCharacterName;

	private int selectedCharacterIndex;
	/// <summary>
	/// Starts at -1 so the first activation always counts as a change and hands the Animator over.
	/// </summary>
	private int lastSelectedCharacterIndex = -1;

	private ForrestSetGeneratorManager setGeneratorManager;

    public static bool carnivalDressed;
    public static bool independenceDressed;

	private void Awake()
	{
		charactersPool = new List<GameObject>();

		selectedCharacterName = SceneAssembler.GetInstance().GetActualCharacter();
		setGeneratorManager = SceneAssembler.GetInstance().GetSetGeneratorManager();

		if(selectedCharacterName.Contains("carnival"))
		{
			setGeneratorManager.carnivalHelmet = true;
            carnivalDressed = true;
		}
        else if (selectedCharacterName.Contains("independence"))
        {
            if (ConfigManager.GetInstance().NewContentConfig.IndependenceDay)
            {
                independenceDressed = true;
            }
            else
            {
                // Si se lo ha puesto algún tramposo
                selectedCharacterName = FORREST_DEFAULT;
                PlayerSaveGame.GetInstance().SetActualCharacter(8);
            }
        }
        else
        {
            carnivalDressed = false;
            independenceDressed = false;
        }

		ActivateCharacterByName(selectedCharacterName);
	}

	private void ActivateCharacterByName(string characterName)
	{
		if(charactersPool.Count > 0)
		{
			selectedCharacterIndex = 0;
			// Linear search by GameObject name; loaded instances are renamed to their key so this
			// comparison can match.
			while(selectedCharacterIndex < charactersPool.Count)
			{
				if(charactersPool[selectedCharacterIndex].name.Equals(characterName))
				{
					break;
				}
				selectedCharacterIndex ++;
			}

			if(selectedCharacterIndex >= charactersPool.Count)
			{
				// Not found: the search left the index at the old count, which is exactly the slot
				// the load appends to, e.g. two pooled characters give index 2 and the new one
				// lands at 2.
				LoadANewCharacter(characterName);
			}
			else if(selectedCharacterIndex != lastSelectedCharacterIndex)
			{
				charactersPool[selectedCharacterIndex].SetActive(true);
			}
		}
		else
		{
			// On the first call the index is still 0, the slot the first load fills.
			LoadANewCharacter(characterName);
		}

		// The Animator is handed over only when the selection actually changed, then the index is
		// remembered to skip repeat calls.
		if(selectedCharacterIndex != lastSelectedCharacterIndex)
		{
			SceneAssembler.GetInstance().SetForrestAnimator(charactersPool[selectedCharacterIndex].GetComponent<Animator>());
			lastSelectedCharacterIndex = selectedCharacterIndex;
		}
	}

	private void LoadANewCharacter(string characterToLoad)
	{		
		UnityEngine.Object t = Resources.Load(CHARACTERS_PATH + characterToLoad);
		if(t == null)
		{
			Debug.LogError("CharacterManager: se está intentando cargar un personaje que no existe -> characterToLoad = " + characterToLoad);
			// Disables this component and adds nothing to the pool.
			enabled = false;
			return;
		}
		charactersPool.Add(UnityEngine.Object.Instantiate(t) as GameObject);
		// Instantiate gives the copy a "(Clone)" suffix; renaming it to the requested key lets
		// ActivateCharacterByName find it later.
		charactersPool[charactersPool.Count - 1].name = characterToLoad;
		Transform transform = charactersPool[charactersPool.Count - 1].transform;
	
		// Places the character under the Forrest transform at its local origin.
		transform.parent = SceneAssembler.GetInstance().GetForrestTransform();
		transform.localPosition = Vector3.zero;

	}

	public void RefreshSelectedCharacter()
	{
		string actualCharacter = SceneAssembler.GetInstance().GetActualCharacter();
		if(!actualCharacter.Equals(selectedCharacterName))
		{	
			// Hides the previous character; it stays pooled and can be reactivated later instead
			// of reloaded.
			charactersPool[lastSelectedCharacterIndex].SetActive(false);

			selectedCharacterName = actualCharacter;
			if(selectedCharacterName.Contains("carnival"))
			{
				setGeneratorManager.carnivalHelmet = true;
                carnivalDressed = true;
			}
            else if (selectedCharacterName.Contains("independence"))
            {
                setGeneratorManager.carnivalHelmet = false;
                carnivalDressed = false;
                independenceDressed = true;
            }
			else
			{
				setGeneratorManager.carnivalHelmet = false;
				carnivalDressed = false;
                independenceDressed = false;
			}

			ActivateCharacterByName(selectedCharacterName);

			SceneAssembler.GetInstance().GetInitialTransitionScript().RefreshSelectedCharacter();
            SceneAssembler.GetInstance().GetItemsManager().CheckIndependenceDress();
		}
	}

	public void RemoveUnusedCharacters()
	{
		for(int i = 0 ; i < charactersPool.Count ; i ++)
		{
			if(i != selectedCharacterIndex)
			{
				// Destroy takes effect at the end of the frame.
				UnityEngine.Object.Destroy(charactersPool[i]);
			}
		}
		// Removes only this component, not its GameObject, so the selected character remains.
		UnityEngine.Object.Destroy(this);
	}
}
