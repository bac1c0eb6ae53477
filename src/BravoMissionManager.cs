using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Missions and achievements. Their definitions are the BravoMission children of the prefab
/// PATH_PREFAB. The player plays a set of "missions" missions at a time, the set of his multiplier
/// (from the config, else the default one); completing the whole set raises the multiplier and picks
/// the next set. Achievements always count, and their rewards wait in the save game until collected.
/// </summary>
public class BravoMissionManager : MonoBehaviour
{
	private const string PATH_PREFAB = "BravoMissionManager";
	private const string PATH_SAVED_DATA = "BravoMissionsSG";

	public class SavedData
	{
		public List<string> currentMissions = new List<string> ();
		public List<MissionState> states = new List<MissionState> ();
	}

	public class MissionState
	{
		public string id;
		public int quantity;
		public int difficulty;
		public bool completed;
	}

	private static BravoMissionManager instance;

	public int missions = 3;
	public bool debugMode;
	public SavedData savedData;

	private BravoMission[] allMissions;
	private bool dirty;
	/// <summary>
	/// An object of the loaded level: a level load destroys it, which tells that a new run began.
	/// </summary>
	private GameObject runMarker;

	/// <summary>
	/// Built once from the prefab and kept across level loads, as AchievementProgressManager keeps
	/// the first instance it gets.
	/// </summary>
	public static BravoMissionManager Instance {
		get {
			if (instance == null) {
				GameObject gameObject = (GameObject)Instantiate (Resources.Load (PATH_PREFAB, typeof(GameObject)));
				DontDestroyOnLoad (gameObject);
				instance = gameObject.GetComponent<BravoMissionManager> ();
				instance.Restore ();
			}
			return instance;
		}
	}

	private void Restore ()
	{
		allMissions = GetComponentsInChildren<BravoMission> (true);
		savedData = new DataStore<SavedData> ().Retrieve (PATH_SAVED_DATA);
		if (savedData == null)
			savedData = new SavedData ();

		foreach (BravoMission mission in allMissions) {
			mission.state = savedData.states.Find (s => s.id == mission.missionUniqueId);
			if (mission.state == null) {
				mission.state = new MissionState ();
				mission.state.id = mission.missionUniqueId;
				savedData.states.Add (mission.state);
			}
		}

		if (savedData.currentMissions.Count == 0)
			SelectMissions ();
	}

	public BravoMission Get (string id)
	{
		return System.Array.Find (allMissions, m => m.missionUniqueId == id);
	}

	public BravoMission[] GetSelectedMissions ()
	{
		return savedData.currentMissions.ConvertAll<BravoMission> (Get).ToArray ();
	}

	public BravoMission[] GetAchievementsMission ()
	{
		return System.Array.FindAll (allMissions, m => m.achievement);
	}

	/// <summary>
	/// The first mission of the set still to complete; null once the whole set is done.
	/// </summary>
	public BravoMission GetNextMission ()
	{
		return System.Array.Find (GetSelectedMissions (), m => m != null && !m.IsCompleted ());
	}

	/// <summary>
	/// From 0 to 1: the mean progress of the current set.
	/// </summary>
	public float GetActualMissionOverallProgress ()
	{
		float progress = 0;
		foreach (BravoMission mission in GetSelectedMissions ()) {
			progress += mission == null ? 1f : mission.GetProgress ();
		}
		return progress / missions;
	}

	/// <summary>
	/// Adds to a mission's progress and completes it on reaching its target. False once it is
	/// completed (or unknown): the caller stops counting it. A mission out of the current set does
	/// not count yet but answers true.
	/// </summary>
	public bool IncreaseValue (string id, int value)
	{
		CheckNewRun ();

		BravoMission mission = Get (id);
		if (mission == null || mission.IsCompleted ())
			return false;
		if (!mission.achievement && !savedData.currentMissions.Contains (id))
			return true;

		mission.state.quantity += value;
		dirty = true;

		if (mission.state.quantity >= mission.GetTargetQuantity ())
			return CompleteMissionActualDifficulty (mission);
		return true;
	}

	/// <summary>
	/// Writes the progress to the save at once, so a single-run value just reached is kept.
	/// </summary>
	public void UpdateSavedValue (string id)
	{
		Commit ();
	}

	/// <summary>
	/// A streak broken: the mission starts again from zero, unless it is already completed.
	/// </summary>
	public void ResetValue (string id)
	{
		BravoMission mission = Get (id);
		if (mission != null && !mission.IsCompleted ()) {
			mission.state.quantity = 0;
			dirty = true;
		}
	}

	/// <summary>
	/// Completes the mission at its actual difficulty, whatever its progress (a skip pays for it).
	/// A mission gives its reward at once; an achievement's reward waits to be collected. Answers
	/// whether the mission still has to be counted, so false.
	/// </summary>
	public bool CompleteMissionActualDifficulty (BravoMission mission)
	{
		if (!mission.IsCompleted ()) {
			mission.state.quantity = mission.GetTargetQuantity ();
			mission.state.completed = true;
			if (debugMode)
				Debug.Log ("Completed " + mission.name);

			if (mission.achievement) {
				PlayerSaveGame.GetInstance ().AddRewardToCollect (mission);
				SFGameOverCompleteInfoManager.Instance.AddAchievementUnlocked (mission);
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackAchievementCompleted (mission.name);
			} else {
				BravoAbstractReward reward = mission.GetReward ().type;
				if (reward != null)
					reward.GiveReward (mission);
				SFGameOverCompleteInfoManager.Instance.AddMissionUnlocked (mission);
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackMissionCompleted (mission.name);
				AnalyticsManager.GetInstance ().TrackEvent ("Mission Completed", AnalyticsManager.GetInstance ().ParamsFactory.MissionCompleted (PlayerSaveGame.GetInstance ().GetMultiplier (), mission), false);

				if (GetNextMission () == null)
					NextLevel ();
			}
			Commit ();
		}
		return !mission.IsCompleted ();
	}

	/// <summary>
	/// The set is done: its missions with a harder difficulty left move on to it, the multiplier
	/// goes up and the set of the new multiplier is picked.
	/// </summary>
	private void NextLevel ()
	{
		foreach (BravoMission mission in GetSelectedMissions ()) {
			if (mission != null && mission.state.difficulty < mission.targetQuantities.Length - 1) {
				mission.state.difficulty++;
				mission.state.quantity = 0;
				mission.state.completed = false;
			}
		}
		PlayerSaveGame.GetInstance ().SetMultiplier (PlayerSaveGame.GetInstance ().GetMultiplier () + 1);
		SelectMissions ();
	}

	private void SelectMissions ()
	{
		int multiplier = PlayerSaveGame.GetInstance ().GetMultiplier ();
		ConfigManager.MissionsConfigData config = ConfigManager.GetInstance ().MissionsConfig;
		string[] ids;
		if (config != null && multiplier <= config.GetCount ()) {
			ids = config.GetMissionsId (multiplier);
		} else {
			ids = new string[] { Constants.DEFAULT_MISSION_1_ID, Constants.DEFAULT_MISSION_2_ID, Constants.DEFAULT_MISSION_3_ID };
		}
		savedData.currentMissions = new List<string> (ids);
		dirty = true;
	}

	/// <summary>
	/// On the first count of each run the single-run missions start again from zero and
	/// AchievementProgressManager counts its missions again.
	/// </summary>
	private void CheckNewRun ()
	{
		if (runMarker == null) {
			runMarker = new GameObject ("BravoMissionRun");
			foreach (BravoMission mission in allMissions) {
				if (mission.singleRun)
					ResetValue (mission.missionUniqueId);
			}
			AchievementProgressManager.GetInstance ().SetMissionsFlagsToTrue ();
		}
	}

	private void Commit ()
	{
		new DataStore<SavedData> ().Store (savedData, PATH_SAVED_DATA);
		dirty = false;
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus && dirty)
			Commit ();
	}

	void OnApplicationQuit ()
	{
		OnApplicationPause (true);
	}
}
