/*
 * Streams level modules ahead of the running character and removes them once they fall behind.
 * Awake chooses the module pool (pedestal paths in map mode, the tutorial set, inspector-assigned
 * modules or the full generated set) and builds a per-module karma table. Each FixedUpdate first
 * destroys modules left behind, then keeps instantiating until built track reaches createDistance
 * past the character. Each choice passes through GetCompensatedDifficulty, RamdomizeActualModule
 * and the nested listener's scenery, speed, level and karma checks. The shared fields
 * actualModuleToShowIndex and lastModuleToShowIndex carry the karma-based pick from the listener
 * back to FixedUpdate, and the karma table is updated after every placement.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForrestModuleGeneratorManager : MonoBehaviour {

    /// <summary>
    /// How far ahead of the character, in world z units, track must exist; FixedUpdate keeps
    /// spawning until createdDistance exceeds the character's z plus this.
    /// </summary>
    public float createDistance = 50f;
    /// <summary>
    /// Margin behind the character before a module is destroyed; a module goes once its far end is
    /// more than this behind the character's z.
    /// </summary>
    public float distanceBack = 30f;

    /// <summary>
    /// World z where the next module will be placed; it grows by each placed module's
    /// DepthDistance.
    /// </summary>
    public float createdDistance;
    /// <summary>
    /// Live module instances in placement order, so the first entry is the furthest back and the
    /// last is the newest.
    /// </summary>
    private List<GameObject> modulesInstanciated = new List<GameObject>();
    /// <summary>
    /// Scratch list for DestroyBackModules, cleared after each destroy pass.
    /// </summary>
    private List<GameObject> modulesToDelete = new List<GameObject>();
    private Transform mainCharacter;
    private IPlayerControl mainCharacterControl;

    public const int MAX_CACHED_MODULES = 1;

    private Transform mModulesParent;
    private string MODULES_PARENT_NAME = "ModulesParent";

    public ForrestGeneratedModule[] modules;
    /// <summary>
    /// One filtered pool per difficulty, indexed by (int)Difficulty, filled by LoadAllModules and
    /// used only while checkDifficulty is true.
    /// </summary>
    public ForrestGeneratedModule[][] modulesByDifficulty = new ForrestGeneratedModule[3][];
    private RandomAction defaultRandomAction;
    /// <summary>
    /// One cached RandomAction per difficulty, built on first use; each listener keeps the array it
    /// was built with, so ResetModulesList clears them whenever the pool changes.
    /// </summary>
    private RandomAction[] randomActions = new RandomAction[3];
    /// <summary>
    /// True for the full generated pool, where modules are drawn by difficulty; false for pedestal,
    /// tutorial and inspector-assigned pools, which draw from modules directly.
    /// </summary>
    private bool checkDifficulty = true;

    /// <summary>
    /// Makes the first module after LoadAllModules easy.
    /// </summary>
    private bool firstModule = true;

    public bool modulesInOrder = false;
    /// <summary>
    /// Index into modules of the module to place next: the running position when modulesInOrder is
    /// set, otherwise the karma-based pick recorded by UpdateNextModuleToShow, with -1 meaning no
    /// pick yet.
    /// </summary>
    private int actualModuleToShowIndex = -1;
    /// <summary>
    /// Index of the module placed most recently, used to break karma ties away from it.
    /// </summary>
    private int lastModuleToShowIndex = -1;

    /// <summary>
    /// Count of modules generated under each difficulty step, used by NeedFixedDifficultyModule to
    /// space out forced easy modules.
    /// </summary>
    private int[] modulesShowedByStep;

    private const int MAX_KARMA_ARRAY = 3; //MAX_MAX_KARMA = MAX_KARMA_ARRAY -1 (0 based array)
    /// <summary>
    /// Per-module karma, indexed by ForrestGeneratedModule.arrayIndex; lower values are preferred
    /// when picking.
    /// </summary>
    private int[] karmaArray;

    void Awake()
    {
        // Map mode always uses the pedestal's module list and ordering, even when modules were
        // assigned in the inspector.
        if (MapLevelManager.Instance.modeMap)
        {
            LoadModulesFromPath(MapLevelManager.Instance.pedestal.modulesPaths);

            modulesInOrder = MapLevelManager.Instance.pedestal.modulesInOrder;
        }
        else if (modules == null || modules.Length == 0)
        {

            // Only when the stored value equals 23 are the speeds set to 12 and the tutorial set
            // loaded; any other value loads the full pool.
            if (PlayerPrefs.GetInt("UserHasEndTutorial") == 23)
            {
                LevelManager levelManager = SceneAssembler.GetInstance().GetLevelManagerScript();
                ForrestControl forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();

                levelManager.forrestInitialSpeed = 12f;
                levelManager.startingVelocity = 12f;
                forrestControl.vZ = 12f;
                forrestControl.futureVz = 12f;

                LoadModulesFromPath(Constants.TUTORIAL_MODULES_PATH);
            }
            else
            {
                LoadAllModules();
            }
        }
        else
        {
            // Inspector-assigned modules are drawn without difficulty filtering.
            checkDifficulty = false;
        }

        // Fallback for when the chosen source produced an empty array, e.g. a pedestal with no
        // paths.
        if (modules == null || modules.Length == 0)
        {
            LoadAllModules();
        }

        mainCharacter = SceneAssembler.GetInstance().GetForrestTransform();
        mainCharacterControl = SceneAssembler.GetInstance().GetPlayerControl();
        // Runs after the pool is final, so karma entries and arrayIndex values match this modules
        // array.
        InitKarmaArray();
    }

    private void LoadModulesFromPath(string[] modulesPaths)
    {
        ResetModulesList();

        // A path that fails to load leaves a null slot at its position instead of shrinking the
        // array, so indices still line up with modulesPaths.
        modules = new ForrestGeneratedModule[modulesPaths.Length];
        // Sized to the step table so GetCompensatedDifficulty can count modules per step.
        modulesShowedByStep = new int[GetStepsList().Count];

        for (int i = 0; i < modulesPaths.Length; i++)
        {
            ForrestGeneratedModule module = Resources.Load<ForrestGeneratedModule>(modulesPaths[i]);
            if (module == null)
            {
                Debug.LogError("Module not found: " + modulesPaths[i] + "   in Pedestal: " + MapLevelManager.Instance.pedestal.pedestalId);
                continue;
            }

            modules[i] = module;
        }

        checkDifficulty = false;
    }


    public void LoadAllModules()
    {
        ResetModulesList();

        modules = LoadModulesAndSetsManager.GetInstance().GetGeneratedModules();
        modulesShowedByStep = new int[GetStepsList().Count];

        // A module that lists several difficulties lands in several pools.
        foreach (Difficulty d in System.Enum.GetValues(typeof(Difficulty)))
        {
            modulesByDifficulty[(int)d] = GetModulesByDifficulty(modules, d);
        }

        // Also restarts the first-module rule and rebuilds karma, since the arrayIndex values
        // belong to the new array.
        checkDifficulty = true;
        firstModule = true;
        InitKarmaArray();
    }

    /// <summary>
    /// Drops the pool, the difficulty pools, the cached random actions and both show indices, so
    /// the next draw rebuilds its listeners around the new arrays.
    /// </summary>
    public void ResetModulesList()
    {
        modules = new ForrestGeneratedModule[0];
        modulesByDifficulty = new ForrestGeneratedModule[3][];
        defaultRandomAction = null;
        for (int i = 0; i < randomActions.Length; i++)
        {
            randomActions[i] = null;
        }

        actualModuleToShowIndex = -1;
        lastModuleToShowIndex = -1;
    }

    public ForrestGeneratedModule[] GetModulesByDifficulty(ForrestGeneratedModule[] modulesToFilter, Difficulty difficulty)
    {
        List<ForrestGeneratedModule> modulesWithDifficulty = new List<ForrestGeneratedModule>();

        foreach (ForrestGeneratedModule module in modulesToFilter)
        {
            // A module is added once per matching entry, so listing the same difficulty twice adds
            // it twice.
            foreach (Difficulty d in module.difficulties)
            {
                if (d == difficulty)
                {
                    modulesWithDifficulty.Add(module);
                }
            }
        }

        return modulesWithDifficulty.ToArray();
    }

    void FixedUpdate()
    {
        // Cleanup runs before spawning, so modules left behind are removed even on frames that
        // place nothing.
        DestroyBackModules();

        if (modules.Length != 0)
        {
            // Loops so that a large move of the character can be covered by several modules in one
            // step; e.g. with the character at z 100 and createDistance 50, it keeps placing until
            // createdDistance passes 150.
            while (mainCharacter.position.z + createDistance > createdDistance)
            {
                Difficulty difficulty = GetCompensatedDifficulty();
                GameObject actualModulePrefabToInstantiate = RamdomizeActualModule(difficulty);

                // Outside ordered mode a null result is the normal outcome, because the listener
                // returns null for every candidate, so the module comes from the index
                // UpdateNextModuleToShow recorded during the draw.
                if (actualModulePrefabToInstantiate == null)
                {
                    if (modules.Length > actualModuleToShowIndex && actualModuleToShowIndex != -1 && modules[actualModuleToShowIndex] != null)
                    {

                        actualModulePrefabToInstantiate = modules[actualModuleToShowIndex].gameObject;
                    }
                }
                else
                {
                    Debug.LogError("Module found. Index: " + actualModuleToShowIndex);
                }

                if (actualModulePrefabToInstantiate != null)
                {
                    float depthDistance = InstantiateModule(actualModulePrefabToInstantiate, createdDistance);
                    UpdateKarmaValuesAfterInstantiate(actualModulePrefabToInstantiate.GetComponent<ForrestGeneratedModule>());

                    createdDistance += depthDistance;
                    // A zero or negative depth would leave createdDistance unchanged or moving
                    // back, so the loop stops here instead of repeating without end.
                    if (depthDistance <= 0)
                    {
                        Debug.Log("Error module with DepthDistance <= 0 --> " + actualModulePrefabToInstantiate.name);
                        break;
                    }
                }
                else
                {
                    Debug.Log("Error module was null");
                    // Stops for this frame when neither the draw nor the recorded index gave a
                    // module; the next FixedUpdate tries again.
                    break;
                }

            }
        }
        else
        {
            // An empty pool is reloaded from the full generated set.
            LoadAllModules();
        }
    }

    public void InitKarmaArray()
    {

        // Null slots are skipped but still counted, so arrayIndex always matches the module's
        // position in modules. Entries for null slots stay zero.
        karmaArray = new int[modules.Length];

        int index = 0;
        foreach (ForrestGeneratedModule forestGeneratedModule in modules)
        {
            if (forestGeneratedModule != null)
            {
                forestGeneratedModule.arrayIndex = index;
                karmaArray[index] = (int)forestGeneratedModule.GetKarma();
            }
            index++;
        }
    }

    public int GetKarmaValue(int index)
    {
        return karmaArray[index];
    }

    public void UpdateKarmaValuesAfterInstantiate(ForrestGeneratedModule actualModulePrefabToInstantiate)
    {
        // arrayIndex was assigned by InitKarmaArray, so it indexes both modules and karmaArray.
        int moduleIndex = actualModulePrefabToInstantiate.GetComponent<ForrestGeneratedModule>().arrayIndex;
        int currentKarma = karmaArray[moduleIndex];
        // Karma cycles 0, 1, 2; e.g. a module at 2 that is placed again wraps to 0, and that wrap
        // clears the karma of every module.
        int newKarma = (currentKarma + 1) % MAX_KARMA_ARRAY;

        karmaArray[moduleIndex] = newKarma;

        if (newKarma == 0) //Reset Karma
        {
            for (int i = 0; i < karmaArray.Length; i++)
            {//Reset all karma values
                karmaArray[i] = 0;
            }
        }

        // Remembers the placed index for tie-breaking; in random mode the pick is cleared so the
        // next draw starts fresh, while in ordered mode it stays as the running position.
        lastModuleToShowIndex = actualModuleToShowIndex;

        if (!modulesInOrder)
        {
            actualModuleToShowIndex = -1;
        }
    }
    /// <summary>
    /// Called for each candidate that passes the scenery, speed and level checks during one draw,
    /// keeping the lowest-karma one: a current pick with karma 2 and a candidate with karma 1
    /// switches to the candidate; on equal karma it switches only if the current pick is the module
    /// just placed, which steers away from repeating it.
    /// </summary>
    public void UpdateNextModuleToShow(int nextIndexModule)
    {
        if (actualModuleToShowIndex < 0)
        {
            actualModuleToShowIndex = nextIndexModule;
        }
        else
        {
            int actualModuleToShowKarma = karmaArray[actualModuleToShowIndex];
            int nextModuleToShowKarma = karmaArray[nextIndexModule];

            if (actualModuleToShowKarma > nextModuleToShowKarma)
            {

                actualModuleToShowIndex = nextIndexModule;
            }
            else if (actualModuleToShowIndex == lastModuleToShowIndex && actualModuleToShowKarma == nextModuleToShowKarma)
            {
                actualModuleToShowIndex = nextIndexModule;
            }
        }
    }

    public float InstantiateModule(GameObject actualModulePrefabToInstantiate, float createdDistance)
    {
        // Placed at the current end of built track, unrotated, under the shared root.
        GameObject actualModuleInstantiated = (GameObject)Instantiate(actualModulePrefabToInstantiate, new Vector3(0, 0, createdDistance), Quaternion.identity);
        actualModuleInstantiated.transform.parent = GetRoot();

        ForrestGeneratedModule forrestGeneratedModule = actualModuleInstantiated.GetComponent<ForrestGeneratedModule>();
        modulesInstanciated.Add(forrestGeneratedModule.gameObject);
        // DepthDistance is the module's length along z, which FixedUpdate adds to createdDistance.
        float depthDistance = forrestGeneratedModule.DepthDistance;

        return depthDistance;
    }


    /// <summary>
    /// Matches by substring against the prefab names in the current pool.
    /// </summary>
    public List<GameObject> FindModulesContains(string name)
    {
        List<GameObject> modulesFound = new List<GameObject>();
        if (modules != null && modules.Length > 0)
        {
            for (int i = 0; i < modules.Length; i++)
            {
                ForrestGeneratedModule module = modules[i];
                if (module.name.Contains(name))
                {
                    modulesFound.Add(module.gameObject);
                }
            }
        }
        return modulesFound;
    }

    public GameObject GetLastModuleInstantiated()
    {
        // Returns the newest placed instance, or null when none is live.
        GameObject moduleInstance = null;
        int totalOfModulesInstantiated = modulesInstanciated.Count;
        if (totalOfModulesInstantiated > 0)
        {
            moduleInstance = modulesInstanciated[modulesInstanciated.Count - 1];
        }
        return moduleInstance;
    }

    /// <summary>
    /// Picks the live module with the largest start z that is still behind the character, i.e. the
    /// one whose start the character passed most recently; null if none has been passed.
    /// </summary>
    public ForrestGeneratedModule GetActualModule()
    {
        ForrestGeneratedModule actualModule = null;

        for (int i = 0; i < modulesInstanciated.Count; i++)
        {
            ForrestGeneratedModule module = modulesInstanciated[i].GetComponent<ForrestGeneratedModule>();

            if (module.transform.position.z < mainCharacter.position.z)
            {
                if (actualModule == null || module.transform.position.z > actualModule.transform.position.z)
                {
                    actualModule = module;
                }
            }
        }
        return actualModule;
    }


    GameObject RamdomizeActualModule(Difficulty difficulty)
    {
        GameObject actualModulePrefabToInstantiate = null;
        // Called with recalculate true once per generated module, so scenery timing and
        // transitions advance at module boundaries, before the scenery checks below.
        ForrestSceneryManager.GetInstance().GetActualScenery(true);

        ForrestGeneratedModule actualModulePrefab;

        if (!checkDifficulty)
        {

            if (modulesInOrder)
            {

                // Ordered mode steps through modules and wraps to 0 past the end; the index is not
                // cleared after placement, so each call advances by one.
                actualModuleToShowIndex++;

                if (actualModuleToShowIndex >= modules.Length)
                {
                    actualModuleToShowIndex = 0;
                }
                actualModulePrefab = modules[actualModuleToShowIndex];
            }
            else
            {

                if (defaultRandomAction == null)
                {
                    defaultRandomAction = new RandomAction(new RandomActionListenerModuleGenerator(modules, this));
                }
                // The default listener draws from the whole pool.
                actualModulePrefab = (ForrestGeneratedModule)defaultRandomAction.ExecuteSimpleRandom(modules.Length, null);
            }
        }
        else
        {

            // Difficulty-filtered draw; the listener reads modules from the filtered array but
            // records picks by arrayIndex, which indexes the full modules array used by
            // FixedUpdate.
            if (randomActions[(int)difficulty] == null)
            {
                randomActions[(int)difficulty] = new RandomAction(new RandomActionListenerModuleGenerator(modulesByDifficulty[(int)difficulty], this));
            }

            actualModulePrefab = (ForrestGeneratedModule)randomActions[(int)difficulty].ExecuteSimpleRandom(modulesByDifficulty[(int)difficulty].Length, null);
        }

        if (actualModulePrefab == null)
        {
            // Logs only when no candidate was recorded either, since a recorded index still lets
            // FixedUpdate place a module.
            if (actualModuleToShowIndex == -1)
            {
                Debug.LogError(modules.Length + ".- RamdomizeActualModule result null --> " +
                    "If this result is null you have to check that there is no compatible module for this configuration. " +
                    "(Did you forget a transition module?, there is any module in the Velocity range?, there is any module with the actual scenery activated?)");
            }
        }
        else
        {
            actualModulePrefabToInstantiate = actualModulePrefab.gameObject;
        }

        return actualModulePrefabToInstantiate;
    }

    /// <summary>
    /// Callback for RandomAction that maps a drawn index to a module and filters it by the current
    /// scenery, character speed and multiplier level; candidates that pass are handed to the
    /// manager's karma pick instead of being returned.
    /// </summary>
    private class RandomActionListenerModuleGenerator : RandomActionListener
    {
        private ForrestGeneratedModule[] modules;
        private ForrestModuleGeneratorManager forrestModuleGeneratorManager;

        public RandomActionListenerModuleGenerator(ForrestGeneratedModule[] _modules, ForrestModuleGeneratorManager forrestModuleGeneratorManager)
        {
            modules = _modules;
            this.forrestModuleGeneratorManager = forrestModuleGeneratorManager;
        }

        public object OnRandomActionListener(int _random, object _arg)
        {
            ForrestGeneratedModule actualModulePrefab = null;

            // An index past the end of the array yields null.
            if (modules.Length > _random)
            {
                actualModulePrefab = modules[_random];
                if (actualModulePrefab != null)
                {
                    float velocity = forrestModuleGeneratorManager.mainCharacterControl.GetVz();
                    ForrestGeneratedModule forrestGeneratedModule = actualModulePrefab.GetComponent<ForrestGeneratedModule>();

                    int actualScenery = ForrestSceneryManager.GetInstance().GetActualScenery(false);
                    int multiplier = SceneAssembler.GetInstance().GetMultiplierValue(true);

                    // The checks short-circuit in order, so only modules that pass the scenery,
                    // velocity and level tests reach the karma step.
                    bool incorrectParameters = !AssertScenery(forrestGeneratedModule, actualScenery)
                                                || !AssertInsideRange(actualModulePrefab.minVelocity, actualModulePrefab.maxVelocity, velocity)
                                                || !AssertInsideRange(actualModulePrefab.minLevel, actualModulePrefab.maxLevel, multiplier)
                                                || !KarmaLetYouCharge(actualModulePrefab.arrayIndex, forrestModuleGeneratorManager);

                    if (incorrectParameters)
                    {
                        actualModulePrefab = null;
                    }
                }
            }

            return actualModulePrefab;

        }

        /// <summary>
        /// Records the candidate with UpdateNextModuleToShow and returns false in every case, so
        /// the listener's result for a passing module is null.
        /// </summary>
        public bool KarmaLetYouCharge(int arrayIndex, ForrestModuleGeneratorManager forrestModuleGeneratorManager)
        {
            bool validModule = true;

            forrestModuleGeneratorManager.UpdateNextModuleToShow(arrayIndex);
            validModule = false;


            return validModule;
        }

        /// <summary>
        /// A module with no sceneries is accepted in any non-negative scenery and rejected in a
        /// negative one; otherwise its list must contain the current value, e.g. sceneries {1,2}
        /// pass in 2 and fail in 3 or -1.
        /// </summary>
        public bool AssertScenery(ForrestGeneratedModule forrestGeneratedModule, int actualScenery)
        {
            bool correctScenery = true;

            int[] sceneriesArray = forrestGeneratedModule.sceneries;
            bool isTransition = (sceneriesArray == null || sceneriesArray.Length == 0);
            if (actualScenery < 0)
            {
                //If it could be transition should be on modulesList, if not keeps on actualSceneryState
                if (isTransition || System.Array.IndexOf(forrestGeneratedModule.sceneries, ForrestSceneryManager.GetInstance().GetActualScenery(false)) == -1)
                {
                    correctScenery = false;
                }
            }
            if ((!isTransition) && System.Array.IndexOf(forrestGeneratedModule.sceneries, actualScenery) == -1)
            {
                correctScenery = false;
            }

            return correctScenery;
        }

        /// <summary>
        /// A bound of -1 disables that side, and both bounds are inclusive; e.g. min 10 with max -1
        /// accepts 15 and rejects 5, and -1 on both sides accepts anything.
        /// </summary>
        public bool AssertInsideRange(float min, float max, float value)
        {
            bool correctRange = true;

            if (min != -1 && value < min) //any from the left
            {
                correctRange = false;
            }
            else if (max != -1 && value > max) //any from the right
            {
                correctRange = false;
            }

            return correctRange;
        }
    }

    void DestroyBackModules()
    {
        // Walks backwards so that RemoveAt does not shift entries still to be visited.
        for (int i = modulesInstanciated.Count - 1; i >= 0; i--)
        {
            ForrestGeneratedModule module = modulesInstanciated[i].GetComponent<ForrestGeneratedModule>();
            // For example, a module at z 0 with depth 20, with the character at z 60 and
            // distanceBack 30: 20 < 30, so the module is removed.
            if (module.DepthDistance + module.transform.position.z < mainCharacter.position.z - distanceBack)
            {
                modulesToDelete.Add(modulesInstanciated[i]);
                modulesInstanciated.RemoveAt(i);
            }
        }

        if (modulesToDelete.Count >= 1)
        {
            for (int i = 0; i < modulesToDelete.Count; i++)
            {
                GameObject.Destroy(modulesToDelete[i]);
            }
			modulesToDelete.Clear();
        }
    }

    public float GetAModuleBeginningPosition()
    {
        // Start z of the oldest live module, or -1 when none is live.
        float position = -1;
        if (modulesInstanciated.Count > 0)
        {
            position = modulesInstanciated[0].transform.position.z;
        }
        return position;
    }

    /// <summary>
    /// Returns easy without further checks when difficulty filtering is off, and for the first
    /// module after loading.
    /// </summary>
    public Difficulty GetCompensatedDifficulty()
    {
        Difficulty difficultyResult = Difficulty.easy;

        if (checkDifficulty)
        {

            if (firstModule)
            {
                firstModule = false;
                return difficultyResult;
            }

            Difficulty[] difficulties = new Difficulty[] { Difficulty.easy, Difficulty.normal, Difficulty.hard };
            List<float> steps = GetStepsList();

            List<float[]> percentagesList = GetPercentagesList(steps);

            float velocityVariableTime = SceneAssembler.GetInstance().GetLevelManagerScript().velocityVariableTime;
            // velocityVariableTime selects the row; e.g. 60 falls in the third step (bound 84), so
            // the default table gives { 0.1, 0.8, 0.1 }.
            int actualStep = GetActualStep(steps, velocityVariableTime);

            float[] percentages = percentagesList[actualStep];

            // Forced easy modules override the random pick at the intervals set by
            // GetFixedDifficultyFrequency.
            if (NeedFixedDifficultyModule(actualStep))
            {
                difficultyResult = Difficulty.easy;
            }
            else
            {
                difficultyResult = DataUtils.GetRandomValueByProbability<Difficulty>(difficulties, percentages);
            }

            // Counted after the choice, so the forced test sees the number of modules generated
            // earlier in this step.
            modulesShowedByStep[actualStep]++;
        }

        return difficultyResult;
    }

    /// <summary>
    /// Returns the first step whose bound is at least time, with -1 acting as a catch-all last
    /// bound; e.g. 28 gives 0, 29 gives 1 and 200 gives 5. Returns -1 only when no bound matches.
    /// </summary>
    public int GetActualStep(List<float> steps, float time)
    {

        int actualStep = -1;

        for (int i = 0; i < steps.Count; i++)
        {
            if (time <= steps[i] || steps[i] == -1)
            {
                actualStep = i;
                break;
            }
        }

        return actualStep;
    }

    public string ArrayToString(int[] array)
    {
        string arrayString = "[";
        for (int i = 0; i < array.Length; i++)
        {
            arrayString += array[i].ToString() + ",";
        }
        arrayString += "]";
        return arrayString;
    }

    /// <summary>
    /// Frequency 0 never forces an easy module; frequency n forces the last module of each group of
    /// n, e.g. n = 3 forces when the count is 2, 5 or 8.
    /// </summary>
    public bool NeedFixedDifficultyModule(int actualStep)
    {
        int[] frequencyList = GetFixedDifficultyFrequency();
        int frequency = frequencyList[actualStep];

        if (frequency == 0)
        {
            return false;
        }

        if (modulesShowedByStep[actualStep] % frequency == (frequency - 1))
        {
            return true;
        }

        return false;
    }




    /// <summary>
    /// Moves the level's speed clock back to the lower bound of the previous step: from step 3 it
    /// sets the time to steps[1] = 56, the lower bound of step 2, and steps 0 and 1 go to 0. It
    /// also clears the max-speed flag and turns off the full-speed trail.
    /// </summary>
    public void VelocityStepBack()
    {
        List<float> steps = GetStepsList();
        LevelManager levelManager = SceneAssembler.GetInstance().GetLevelManagerScript();
        float velocityVariableTime = levelManager.velocityVariableTime;
        int actualStep = GetActualStep(steps, velocityVariableTime);

        if (actualStep == -1)
        {
            actualStep = steps.Count + 1;
        }

        float nextTimeStep = (actualStep > 1)? steps[actualStep - 2]: 0;

        levelManager.velocityVariableTime = nextTimeStep;

        levelManager.reachedMaxSpeed = false;
        SceneAssembler.GetInstance().GetForrestTransform().GetComponentInChildren<TrailSpeedEffect>().DisableFullSpeedEffect();
    }

    /// <summary>
    /// One entry per step, read by NeedFixedDifficultyModule; the first three steps never force an
    /// easy module.
    /// </summary>
    public int[] GetFixedDifficultyFrequency()
    {
        int[] fixedDifficultyFrequency = new int[GetStepsList().Count];
        fixedDifficultyFrequency[0] = 0;
        fixedDifficultyFrequency[1] = 0;
        fixedDifficultyFrequency[2] = 0;
        fixedDifficultyFrequency[3] = 2;
        fixedDifficultyFrequency[4] = 3;
        fixedDifficultyFrequency[5] = 4;

        return fixedDifficultyFrequency;
    }

    /// <summary>
    /// Upper time bounds for the six difficulty steps, with the last one at -1 meaning unbounded;
    /// GetPercentagesList and GetFixedDifficultyFrequency each supply one entry per step.
    /// </summary>
    public List<float> GetStepsList()
    {

        return new List<float>()
        {
                28,
                56,
                84,
                112,
                140,
                -1
        };
    }

    /// <summary>
    /// Each row gives the easy, normal and hard probabilities for one step, in the order of the
    /// difficulties array in GetCompensatedDifficulty, and every row sums to 1.
    /// </summary>
    public List<float[]> GetPercentagesList(List<float> stepsList)
    {

        List<float[]> percentagesList = new List<float[]>();

        // Players with a multiplier of 3 or more and more than three games played never get easy
        // modules from this table.
        if(SceneAssembler.GetInstance().GetMultiplierValue(true) >= 3 && PlayerSaveGame.GetInstance().GetNumberOfGames() > 3)
        {
            percentagesList.Add(new float[] { 0, 1, 0 });
            percentagesList.Add(new float[] { 0, 0.8f, 0.2f });
            percentagesList.Add(new float[] { 0, 0.7f, 0.3f });
            percentagesList.Add(new float[] { 0, 0.5f, 0.5f });
            percentagesList.Add(new float[] { 0, 0.2f, 0.8f });
            percentagesList.Add(new float[] { 0, 0f, 1 });
        }
        else
        {
            percentagesList.Add(new float[] { 1, 0, 0 });
            percentagesList.Add(new float[] { 0.5f, 0.5f, 0 });
            percentagesList.Add(new float[] { 0.1f, 0.8f, 0.1f });
            percentagesList.Add(new float[] { 0, 0.7f, 0.3f });
            percentagesList.Add(new float[] { 0, 0.3f, 0.7f });
            percentagesList.Add(new float[] { 0, 0, 1 });
        }

        return percentagesList;
    }

    public Transform GetRoot()
    {

        // The root is created once from the Resources prefab and reused; if it has been destroyed,
        // the next call creates a new one.
        if (mModulesParent == null)
        {

            GameObject prefabForrestRoot = (GameObject)Resources.Load(MODULES_PARENT_NAME, typeof(GameObject));
            mModulesParent = ((GameObject)Instantiate(prefabForrestRoot)).transform;

            mModulesParent.position = Vector3.zero;
        }

        return mModulesParent;
    }


    /// <summary>
    /// True when the current scenery is negative, or when any live module lists a negative scenery.
    /// </summary>
    public bool ThereIsTransition()
    {
        int scenery = ForrestSceneryManager.GetInstance().GetActualScenery(false);
        bool isScenery = scenery < 0;
        if (!isScenery)
        {
            for (int i = 0; i < modulesInstanciated.Count; i++)
            {
                ForrestGeneratedModule module = modulesInstanciated[i].GetComponent<ForrestGeneratedModule>();
                for (int j = 0; j < module.sceneries.Length; j++)
                {
                    if (module.sceneries[j] < 0)
                    {
                        isScenery = true;
                        break;
                    }
                }
                if (isScenery)
                {
                    break;
                }
            }
        }
        return isScenery;
    }
}
