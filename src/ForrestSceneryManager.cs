/*
 * Tracks which scenery the run is in, and switches the skybox, a material's texture and the fog
 * colour when it changes. Positive values are sceneries and negative values are transitions; the
 * module generator calls GetActualScenery(true) once per generated module, which either leaves a
 * transition for a scenery or, after CHANGE_TIME_DIFFERENCE seconds, enters a transition.
 * Progression follows sceneriesOrdered unless randomTransition is set, and UserCanGoToScenery
 * gates targets by the player's multiplier or owned zone items. GetInstance creates a single
 * shared instance on first use.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Forrest/Generation/SceneryManager")]
public class ForrestSceneryManager : IReset
{
    #region SCENERYS
    public const int SCENERY_NOT_INIT = 0;
    /// <summary>
    /// Saved values below this encode a scenery times this constant, e.g. -20000 decodes to 2.
    /// </summary>
    public const int SCENERY_INITIAL_TRANSITION = -10000;

    public const int SCENERY_ALABAMA = 2;
    public const int SCENERY_TEXAS = 1;
    public const int SCENERY_FOOTBALL = 3;
    public const int SCENERY_VIETNAM = 4;

    public const int SCENERY_ALABAMA_TRANSITION = -2;
    public const int SCENERY_TEXAS_TRANSITION = -1;
    public const int SCENERY_FOOTBALL_TRANSITION_IN = -30000;
    public const int SCENERY_FOOTBALL_TRANSITION_OUT = -3;
    public const int SCENERY_VIETNAM_TRANSITION = -4;

    #endregion

    public const string GAME_TEXTURE = "GameResources/GameTextures/";

    public const int MAX_SCENERIES = 5;
    /// <summary>
    /// Bounds for the random draws; Unity's integer Random.Range excludes maxScenery.
    /// </summary>
    public int minScenery = 1;
    public int maxScenery = 5;

    public string lastGameTexturePath;
    public Material materialToChangeTexture;

    /// <summary>
    /// Level time at which the current scenery timer started; -1 until the first change or after
    /// ForrestReset.
    /// </summary>
    private float lastTime = -1;

    private int actualScenery;

    private int previousScenery;
    private static ForrestSceneryManager sceneryManagerInstance;

    /// <summary>
    /// Seconds a scenery lasts before a transition; 0 or less turns off time-based changes.
    /// </summary>
    private float CHANGE_TIME_DIFFERENCE = 60;

    /// <summary>
    /// Each scenery is followed by its transition; GetNextSceneryOrdered rewrites the Texas
    /// transition slot in place to route into football when that scenery is open.
    /// </summary>
    private List<int> sceneriesOrdered = new List<int>()
    {
        SCENERY_ALABAMA,SCENERY_ALABAMA_TRANSITION,
        SCENERY_TEXAS,SCENERY_TEXAS_TRANSITION,
        SCENERY_FOOTBALL,SCENERY_FOOTBALL_TRANSITION_OUT,
        SCENERY_VIETNAM, SCENERY_VIETNAM_TRANSITION
    };

    /// <summary>
    /// One fog colour per scenery 1 to 4, read by ChangeFog at index scenery - 1.
    /// </summary>
    private Color[] fogRGBA =                  new Color[]  { new Color(0.74118f,0.50196f,0.50196f,1),                            new Color(0.43922f, 0.55294f, 0.54118f, 1f),        new Color(0.87451f, 0.70588f, 0.76078f, 1),                                         new Color(0.50980f, 0.627451f, 0.69019f, 1) };

    #region random data
    public bool randomTransition = false;
    #endregion

    public static ForrestSceneryManager GetInstance()
    {
        if (sceneryManagerInstance == null)
        {
            sceneryManagerInstance = new ForrestSceneryManager();
        }
        return sceneryManagerInstance;
    }

    public ForrestSceneryManager()
    {
        RevertSceneryChangeTime();
    }

    public void SetSceneryChangeTime(float time)
    {
        CHANGE_TIME_DIFFERENCE = time;
    }

    /// <summary>
    /// Uses the config's SceneryChangeTime when a game config is loaded, otherwise 60 seconds; this
    /// undoes SetSceneryChangeTime.
    /// </summary>
    public void RevertSceneryChangeTime()
    {
        if (ConfigManager.GetInstance().GameConfig != null)
        {
            CHANGE_TIME_DIFFERENCE = ConfigManager.GetInstance().GameConfig.SceneryChangeTime;
        }
        else
        {
            CHANGE_TIME_DIFFERENCE = 60f;
        }
    }

    /// <summary>
    /// Walks the cycle from the entry after actual, wrapping to the start, and stops at the first
    /// entry the player can reach; a negative entry also counts when its positive scenery is
    /// reachable. If actual is not in the list, the walk starts at index 0, and the loop ends only
    /// when an entry is accepted.
    /// </summary>
    public int GetNextSceneryOrdered(int actual)
    {
        int temporalIndex = sceneriesOrdered.IndexOf(actual) + 1;

        while (true)
        {
            if (temporalIndex >= sceneriesOrdered.Count)
            {
                temporalIndex = 0;
            }
            int temporalResult = sceneriesOrdered[temporalIndex];

            // For example, from Texas (1) the next slot is the Texas transition; with football
            // open it is rewritten to the football entry transition and returned, so the following
            // call continues to football.
            if (temporalResult == SCENERY_TEXAS_TRANSITION && UserCanGoToScenery(SCENERY_FOOTBALL))
            {
                sceneriesOrdered[temporalIndex] = SCENERY_FOOTBALL_TRANSITION_IN;
                break;
            }

            if (temporalResult == SCENERY_FOOTBALL_TRANSITION_IN)
            {
                // Puts the Texas transition back in the slot once football is closed, and then
                // returns that value.
                if (!UserCanGoToScenery(SCENERY_FOOTBALL))
                {
                    sceneriesOrdered[temporalIndex] = SCENERY_TEXAS_TRANSITION;
                }
                break;
            }

            if (temporalResult < 0 && UserCanGoToScenery(-temporalResult))
            {
                break;
            }

            if (UserCanGoToScenery(temporalResult))
            {
                break;
            }

            temporalIndex++;

        }
        return sceneriesOrdered[temporalIndex];
    }

    /// <summary>
    /// Without recalculate it returns the stored value, loading the saved scenery only the first
    /// time. With recalculate it advances the state and stores the result through SetActualScenery.
    /// </summary>
    public int GetActualScenery(bool recalculate)
    {
        int scenery = actualScenery;
        if (actualScenery == ForrestSceneryManager.SCENERY_NOT_INIT)
        {

            actualScenery = SceneAssembler.GetInstance().GetPlayerSavedScenery();

            // For example, a saved -20000 becomes 2 here and needs no sign flip, while a saved -2
            // is flipped to 2 and has its assets loaded.
            if (actualScenery < SCENERY_INITIAL_TRANSITION)
            {
                actualScenery = actualScenery / SCENERY_INITIAL_TRANSITION;
            }

            if (actualScenery < 0)
            {
                actualScenery = -actualScenery;
                InitNextSceneryAssets(actualScenery);
            }

            scenery = actualScenery;
        }
        else if (recalculate)
        {
            float now = SceneAssembler.GetInstance().GetLevelManagerScript().currentLevelTime;
            if (!randomTransition)
            {
                // Leaving a transition: move to the next ordered entry, restart the timer and load
                // its assets.
                if (scenery < 0)
                {
                    scenery = GetNextSceneryOrdered(scenery);
                    lastTime = now;
                    InitNextSceneryAssets(scenery);
                }
                else
                {
                    // During the first CHANGE_TIME_DIFFERENCE seconds of the level the timer is
                    // held at 0; e.g. with 60, a scenery entered at 30 switches once the level
                    // time passes 60.
                    if (CHANGE_TIME_DIFFERENCE > 0 && now < CHANGE_TIME_DIFFERENCE)
                    {
                        lastTime = 0;
                    }
                    if (CHANGE_TIME_DIFFERENCE > 0 && (lastTime + CHANGE_TIME_DIFFERENCE) < now)
                    {
                        previousScenery = actualScenery;
                        // No assets are loaded here; the ordered branch loads them only when it
                        // leaves a negative value on a later call.
                        scenery = GetNextSceneryOrdered(scenery);
                    }
                }

                if (scenery == SCENERY_TEXAS)
                {
                    if (SceneAssembler.GetInstance().GetActualCharacter() == "character_title_runner_forrest")
                    {
                        AchievementProgressManager.GetInstance().AchievePlayHomelessForrest();
                    }
                }
                else if (scenery == SCENERY_FOOTBALL && SceneAssembler.GetInstance().GetActualCharacter() == "character_title_football_forrest")
                {
                    AchievementProgressManager.GetInstance().AchievePlayFootballForrest();
                }
            }
            else
            {
                if (scenery < SCENERY_INITIAL_TRANSITION)
                {//si el valor es (0000 - 10000) el personaje comienza recién arrancado (alabama desteñido), no en transición.
                    scenery = scenery / SCENERY_INITIAL_TRANSITION;
                    lastTime = now;
                    InitNextSceneryAssets(scenery);
                }
                else if (scenery < 0)
                {
                    // With the defaults this yields 1 to 4.
                    scenery = UnityEngine.Random.Range(minScenery, maxScenery);
                    if (scenery == previousScenery)
                    {
                        scenery = CalculateNextScenery(previousScenery);
                    }
                    // Football is never chosen directly here; it is replaced by Alabama.
                    if (scenery == ForrestSceneryManager.SCENERY_FOOTBALL)
                    {
                        scenery = ForrestSceneryManager.SCENERY_ALABAMA;
                    }
                    lastTime = now;

                    if (previousScenery != scenery)
                    {
                        if (UserCanGoToScenery(scenery))
                        {
                            InitNextSceneryAssets(scenery);
                        }
                        else
                        {

                            // From football, a second draw over 1 and 2 picks Texas or Alabama,
                            // with CalculateNextScenery as the fallback; otherwise the blocked
                            // target is dropped and the previous scenery is kept.
                            if (previousScenery == SCENERY_FOOTBALL)
                            {
                                scenery = UnityEngine.Random.Range(ForrestSceneryManager.SCENERY_TEXAS, ForrestSceneryManager.SCENERY_FOOTBALL);
                                if (!UserCanGoToScenery(scenery))
                                {
                                    scenery = CalculateNextScenery(previousScenery);
                                }
                                InitNextSceneryAssets(scenery);
                            }
                            else
                            {
                                scenery = previousScenery;
                            }
                        }
                    }
                }
                else
                {
                    if (CHANGE_TIME_DIFFERENCE > 0 && now < CHANGE_TIME_DIFFERENCE)
                    {
                        lastTime = 0;
                    }

                    if (CHANGE_TIME_DIFFERENCE > 0 && (lastTime + CHANGE_TIME_DIFFERENCE) < now && actualScenery > ForrestSceneryManager.SCENERY_NOT_INIT)
                    {
                        // Enters the negative of the current scenery, or the football entry
                        // transition when the draw lands on football, football is open and the
                        // current scenery is not football.
                        scenery = CalculateInitTransition(actualScenery);
                        previousScenery = actualScenery;
                    }
                }
            }
            SetActualScenery(scenery);
        }
        return scenery;
    }

    /// <summary>
    /// Returns the highest reachable scenery from 1 to 4 other than actualScenery, or actualScenery
    /// itself when none is reachable; e.g. from 2 with 1, 2 and 3 open it returns 3.
    /// </summary>
    public int CalculateNextScenery(int actualScenery)
    {
        int result = actualScenery;
        for (int i = 1; i < MAX_SCENERIES; i++)
        {
            if (i != actualScenery && UserCanGoToScenery(i))
            {
                result = i;
            }
        }
        return result;
    }

    public void InitNextSceneryAssets(int result)
    {
        SceneAssembler.GetInstance().ChangeSkyBox(result);
        ChangeTextures(result);
        ChangeFog(result);
    }

    public int CalculateInitTransition(int actualScenery)
    {
        int result = -actualScenery;
        int newScenery = UnityEngine.Random.Range(minScenery, maxScenery);
        if (newScenery.Equals(SCENERY_FOOTBALL) && UserCanGoToScenery(newScenery) && actualScenery != SCENERY_FOOTBALL)
        {
            result = ForrestSceneryManager.SCENERY_FOOTBALL_TRANSITION_IN;
        }
        return result;
    }

    /// <summary>
    /// Scenery 4 is closed for character ID 127. Otherwise the zone item whose subtype equals the
    /// id decides: it is open when the multiplier reaches the item's value or at least one is
    /// owned, and it is closed when no item matches.
    /// </summary>
    public bool UserCanGoToScenery(int zoneSubtype)
    {
        bool result = false;
        bool isVietnam = (zoneSubtype == SCENERY_VIETNAM);
        int characterID = PlayerSaveGame.GetInstance().GetActualCharacterID();
        bool characterHasVietnamAccess = (characterID != 127);

        if (!isVietnam || characterHasVietnamAccess)
        {
            List<IData> zonesItemsIData = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_ZONE);
            foreach (IData iData in zonesItemsIData)
            {
                if (iData.GetDataSubtype() == zoneSubtype)
                {
                    Item iDataItem = (Item)iData;
                    int userMultiplier = SceneAssembler.GetInstance().GetMultiplierValue(true);
                    int itemRequired = (int)iDataItem.GetItemValue();
                    result = userMultiplier >= itemRequired || ((IDataSimple)iDataItem).GetAmount() > 0; // si no llega al multiplicador el usuario puede comprar ese item
                    break;
                }
            }
        }

        return result;
    }
    /// <summary>
    /// setToDefault also saves the value as the player's saved scenery, which GetActualScenery
    /// reads when uninitialised.
    /// </summary>
    public void SetActualScenery(int newScenery, bool setToDefault = false)
    {
        actualScenery = newScenery;
        if (setToDefault)
        {
            SceneAssembler.GetInstance().SetPlayerSavedScenery(newScenery);
        }
    }

    public int GetPreviousScenery()
    {
        return previousScenery;
    }

    public void ForrestHide()
    {

    }

    /// <summary>
    /// Returns to the uninitialised state, so the next GetActualScenery reloads the saved scenery.
    /// </summary>
    public void ForrestReset()
    {
        actualScenery = SCENERY_NOT_INIT;
        previousScenery = SCENERY_NOT_INIT;
        lastTime = -1;
    }

    public void ChangeTextures(int scenery)
    {
        if (scenery == SCENERY_FOOTBALL_TRANSITION_IN)
        {
            scenery = SCENERY_FOOTBALL;//lo de fondo es lo mismo que football, solo que más claro
        }
        // For example, scenery 3 gives GameResources/GameTextures/3/; an unchanged path loads
        // nothing.
        string gameTexturePath = GAME_TEXTURE + scenery + "/";
        if (!gameTexturePath.Equals(lastGameTexturePath))
        {
            SFResourcesLoader resourceLoader = SFResourcesLoader.Instance;
            Texture newTexture = SFResourcesLoader.Instance.LoadOneFromFolder<Texture>(gameTexturePath);
            if (newTexture != null)
            {
                if (materialToChangeTexture != null)
                {
                    materialToChangeTexture.mainTexture = newTexture;

                }
                else
                {
                    Debug.LogError("Material null Init them in Init.cs");
                }
            }

            // The previously loaded folder is released after the new texture has been assigned.
            if (lastGameTexturePath != null)
            {
                resourceLoader.DestroyObject(lastGameTexturePath);
            }


            lastGameTexturePath = gameTexturePath;
        }
        else
        {
            Debug.LogError("Texture for " + scenery + " isnull. Init it in Init.cs");

        }
    }

    public void ChangeFog(int scenery)
    {
        // Sceneries 1 to 4 map to colours 0 to 3; negative values clamp to the first colour (e.g.
        // -30000 gives index 0), and values of 5 or more leave the fog unchanged.
        int newScenery = scenery - 1;
        if (newScenery < fogRGBA.Length)
        {
            if (newScenery < fogRGBA.Length)
            {
                newScenery = Mathf.Clamp(newScenery, SCENERY_NOT_INIT, MAX_SCENERIES - 1);
                RenderSettings.fogColor = fogRGBA[newScenery];
            }
            else
            {
                Debug.LogError("Error sceneryFog " + newScenery);
            }
        }
    }
}
