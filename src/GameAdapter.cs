/*
 * Lazily created singleton whose GetCharacterActual returns null in every case.
 */
using UnityEngine;

public class GameAdapter {

    private static GameAdapter instance;

    public static GameAdapter Instance
    {
        get
        {
            // Created on first access and reused afterwards.
            if (GameAdapter.instance == null)
            {
                GameAdapter.instance = new GameAdapter();
            }
            return GameAdapter.instance;
        }
    }

    public GameObject GetCharacterActual()
    {
        return null;
        
    }
}
