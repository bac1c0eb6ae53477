/*
 * Holds a lazily created, process-wide snapshot of what MissionProgress shows: mission IDs,
 * localized descriptions, IDs already complete, starting progress and the starting multiplier.
 * SaveInitialState refills it from the current missions, while SaveMission and
 * SaveCompletedMission append further groups that later rounds read by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionProgressData 
{
	private static MissionProgressData instance;
	public List<string> missionsIds;
	public List<string> missionsDesc;
	public List<string> completedMissions;
	
	public int initialMultiplier;

	public float[] initialProgress;
	
	public MissionProgressData()
	{
		// Sized to the mission count when the singleton is first created and never resized
		// afterwards.
		initialProgress = new float[BravoMissionManager.Instance.missions];
		missionsIds = new List<string>();
		missionsDesc = new List<string>();
		completedMissions = new List<string>();
	}

	public static MissionProgressData Instance
	{
		get
		{
			if(instance == null)	
				instance = new MissionProgressData();
			return instance;
		}
	}
	
	public void SaveInitialState()
	{
		// The lists are cleared only when IDs exist; IDs of missions already at full progress are
		// added to completedMissions.
		if(missionsIds.Count > 0)
		{
			missionsIds.Clear();
			missionsDesc.Clear();
			completedMissions.Clear();
		}
		
		initialMultiplier = SceneAssembler.GetInstance().GetMultiplierValue(true);
		
		for(int i = 0; i <  BravoMissionManager.Instance.missions; i++)
		{
			BravoMission mission = BravoMissionManager.Instance.Get(BravoMissionManager.Instance.savedData.currentMissions[i]);
			initialProgress[i] = mission.GetProgress();
			if(initialProgress[i] == 1)
			{
				completedMissions.Add(mission.missionUniqueId);
			}
			
			missionsIds.Add(mission.missionUniqueId); 
			missionsDesc.Add(mission.GetLocalizedDescription());
		}
	}
	
	public void SaveMission(string missionId, string missionDesc)
	{
		missionsIds.Add(missionId);
		this.missionsDesc.Add(missionDesc);
	}
	
	public void RemoveMission(string missionId, string missionDesc)
	{
		missionsIds.Remove(missionId);
		this.missionsDesc.Remove(missionDesc);
	}
	
	public void SaveCompletedMission(string mission)
	{
		completedMissions.Add(mission);
	}
}
