using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Daily challenge letter in the environment.
/// </summary>
public class DailyChallengeLetter3D : MonoBehaviour
{
	//An instance of DailyChallengeLetter3D is created in every scenario separately, but all of them need to modify the same meshes,
	// dictionaries and lists to avoid multiple loads.
	private static Dictionary<string, MeshFilter> meshFilters = new Dictionary<string, MeshFilter>();
	/// <summary>
	/// Static, so instances from every loaded scenario share one list and can be refreshed
	/// together.
	/// </summary>
	private static List<DailyChallengeLetter3D> dailyChallengueLettersCreated = new List<DailyChallengeLetter3D>();
	
	//Parent that will be dismissed when the letters are all collected.
	public ForrestSetFilter parentToDismiss;
	//Mesh that is going to be updated for the next letter to collect in the daily challenge.
	public MeshFilter meshFilterToUpdate;
	
	//Once per scenario, at load, register this letter in the daily challenge announcer list.
	private void Start()
	{
		// Registered once per object; only ForrestReset clears the list, so entries can outlive
		// their objects.
		dailyChallengueLettersCreated.Add(this);
	}
	
	//Update every register of the letter on screen
	private void OnBecameVisible()
	{
		// Every registered letter is updated, not just the one that became visible.
		UpdateDailyChallengeLetter3D ();
	}
	
	/// <summary>
	/// Restarts the lists and dictionary.
	/// </summary>
	public static void ForrestReset()
	{
		// Clears the cached meshes too, so the next lookup loads from Resources again.
		meshFilters.Clear();
		dailyChallengueLettersCreated.Clear();
	}
	
    /// <summary>
	/// Updates the instances of DailyChallengeLetter3D with the next letter mesh to collect.
	/// </summary>
	public static void UpdateDailyChallengeLetter3D()
	{
		//Obtain the next letter to be collected
		char character = NewDailyChallengeManager.Instance.GetNextLetter();
		
		// A space from the manager means all letters are collected.
		if(!character.Equals(' '))
		{
			//Get the letter mesh to display
			MeshFilter meshFilter = GetMeshFilter(character.ToString());
			// Reading .mesh from the cached filter gives every letter the same mesh reference.
			Mesh mesh = meshFilter.mesh;
			
			//Update all instances of this script with the new letter
			foreach (DailyChallengeLetter3D dcl3D in dailyChallengueLettersCreated)
			{
				dcl3D.meshFilterToUpdate.mesh = mesh;
			}
		}
		else
		{
			foreach (DailyChallengeLetter3D dcl3D in dailyChallengueLettersCreated)
			{
				// A letter without a set parent is only logged and not hidden.
				if (dcl3D.parentToDismiss.forrestSetFilterParent != null)
				{
					dcl3D.parentToDismiss.forrestSetFilterParent.HideInstanciated();
				}
				else
				{
					Debug.Log("DailyChallenge Error !!!");
				}
			}
		}
	}
	
	
	/// <summary>
	/// Gets the mesh of a letter taking it from Resources/GameResources/BonusLetter/Mesh/letter_[X]
	/// </summary>
	/// <returns>The mesh filter.</returns>
	/// <param name="word">The word.</param>
	public static MeshFilter GetMeshFilter (string word)
	{
		// creamos el nombre del archivo a partir de la letra sugerida por el parámetro
		string meshFilterName = "GameResources/BonusLetter/Mesh/letter_" + word;
		
		MeshFilter meshFilter = null;
		
		// intentamos obtener el mesh filter a partir del HashMap
		if (meshFilters.ContainsKey (meshFilterName)) {
			meshFilter = meshFilters [meshFilterName];
		} else {
			// no lo hemos encontrado en el HashMap, lo cargamos y lo añadimos al HashMap
			meshFilter = ((GameObject)Resources.Load (meshFilterName)).GetComponent <MeshFilter> ();
			if(meshFilter != null)
			{
				// Only successful loads are cached; a failure is tried again on the next call.
				meshFilters.Add (meshFilterName, meshFilter);
			}
		}
		
		return meshFilter;
	}
}
