/*
 * A lazily created singleton that holds one run's results and drives the chain of game-over
 * panels. StartGame resets it and records the starting multiplier and mission progress; EndGame
 * records the end values and score. Achievements, missions and a daily challenge are added during
 * the run. Each panel calls ShowNextGuiInterface when it is done. That method walks
 * guiInterfacesToShow from actualGUIIndex and shows the first entry MustShow accepts, or the final
 * game-over screen once the list is used up.
 */
using UnityEngine;
using System.Collections.Generic;

public class SFGameOverCompleteInfoManager {
	
	private static SFGameOverCompleteInfoManager instance;
	
	int initMultiplier;
	int endMultiplier;
	
	float initMultiplierPercentage;
	float endMultiplierPercentage;
	
	bool isHighScore;
	int hightScore;
	
	bool dailyChallengeGotten;
	
	int achievementsUnlockedIndex;
	List<BravoMission> achievementsUnlocked = new List<BravoMission>();
	
	int missionUnlockedIndex;
	List<BravoMission> missionUnlocked = new List<BravoMission>();
	
	int actualGUIIndex;
	/// <summary>
	/// Panels are shown in this order; the two box entries can show again and again, once per box
	/// held.
	/// </summary>
	GUIManager.GUIInterface[] guiInterfacesToShow = {
		GUIManager.GUIInterface.GUI_GAME_OVER_INFO_MISSIONS,
		GUIManager.GUIInterface.GUI_GAME_OVER_INFO_RATE,
		GUIManager.GUIInterface.GUI_MYSTERY_BOX,
		GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX
	};
	
	/// <summary>
	/// Defaults used when StartGame finds no game config.
	/// </summary>
	int purchasableDialogFrequency = 10;
	int rateDialogMinLevel = 4;

	public static SFGameOverCompleteInfoManager Instance 
	{
        get 
		{
            if (instance == null) 
			{
                instance = new SFGameOverCompleteInfoManager();
			}
			return instance;
		}
	}
	
	public void ResetManager() {
		dailyChallengeGotten = false;
		isHighScore = false;
		hightScore = 0;
		achievementsUnlocked.Clear();
		missionUnlocked.Clear();
		actualGUIIndex = 0;
		missionUnlockedIndex = 0;
		achievementsUnlockedIndex = 0;
	}
	
	public void StartGame() {
		ResetManager();
		initMultiplier = SceneAssembler.GetInstance().GetMultiplierValue(true);
		initMultiplierPercentage = BravoMissionManager.Instance.GetActualMissionOverallProgress();

		if(ConfigManager.GetInstance().GameConfig!=null){

			purchasableDialogFrequency = ConfigManager.GetInstance().GameConfig.GameoverPurchasableFrequency;
			rateDialogMinLevel=ConfigManager.GetInstance().GameConfig.RateDialogMinLevel;
		
		}
		

	}
	
	public void EndGame(int score) {
		// Any positive score sets the high-score flag and is passed on as the max score.
		if(score > 0) {
			isHighScore = true;
			hightScore = score;
			SceneAssembler.GetInstance().SetMaxScore(score);
		}
		endMultiplier = SceneAssembler.GetInstance().GetMultiplierValue(true);
		endMultiplierPercentage = BravoMissionManager.Instance.GetActualMissionOverallProgress();
		
		SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackEndGame();
	}
	
	public void YouGotDailyChallenge() {
		dailyChallengeGotten = true;
	}
	
	public void AddAchievementUnlocked(BravoMission achievement){
		achievementsUnlocked.Add(achievement);
	}
	
	public void AddMissionUnlocked(BravoMission mission){
		missionUnlocked.Add(mission);
	}
	
	/// <summary>
	/// Box entries have side effects: a true answer spends one box, saves the new count and sets
	/// mustRestart, so each call for a box may use one up.
	/// </summary>
	private bool MustShow(GUIManager.GUIInterface guiInterface) {
		bool sucess = false;
		if(guiInterface == GUIManager.GUIInterface.GUI_GAME_OVER_INFO_ACHIEVEMENT) {
			if(achievementsUnlocked.Count > 0) {
				sucess = true;
			}
		} else if(guiInterface == GUIManager.GUIInterface.GUI_GAME_OVER_INFO_MAX_SCORE) {
			sucess = isHighScore;
		} else if(guiInterface == GUIManager.GUIInterface.GUI_GAME_OVER_INFO_MISSIONS) {
			if(missionUnlocked.Count > 0) {
				sucess = true;
			}
		} else if(guiInterface == GUIManager.GUIInterface.GUI_GAME_OVER_NEXT_MISSION) {
			if(missionUnlocked.Count > 0 && BravoMissionManager.Instance.GetNextMission()!=null) {
				sucess = true;
			}
		} else if(guiInterface == GUIManager.GUIInterface.GUI_GAME_OVER_INFO_DAILY_CHALLENGE_COMPLETE) {
			sucess = dailyChallengeGotten;
		} else if(guiInterface == GUIManager.GUIInterface.GUI_GAME_OVER_INFO_PURCHASABLE) {
			// Range excludes the upper bound, so with frequency 10 the value 1 comes up one time
			// in ten; the saved multiplier must also be above 2.
			int rand = Random.Range(0, purchasableDialogFrequency);
			sucess = PlayerSaveGame.GetInstance().GetMultiplier()>2 && rand == 1;
		} else if(guiInterface == GUIManager.GUIInterface.GUI_GAME_OVER_INFO_RATE) {
			sucess = SceneAssembler.GetInstance().GetMultiplierValue(true)>rateDialogMinLevel && isHighScore && !PlayerSaveGame.GetInstance().HasRated();
		} else if(guiInterface == GUIManager.GUIInterface.GUI_MYSTERY_BOX) {
			sucess = MisteryBoxAvailable(GlobalItemManager.DB_ID_MISTERY_BOX);
			if(sucess) {
				GUIManager.GetInstance().mustRestart = true;
			}
		} else if(guiInterface == GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX){
			sucess = MisteryBoxAvailable(5); //super
			if(sucess) {
				GUIManager.GetInstance().mustRestart = true;
			}
		}
		return sucess;
	}
	
	private bool MisteryBoxAvailable(int boxID) {
		bool available = false;

		IData data = GlobalItemManager.Instance.GetSavedOrDefaultData(boxID);
		if(data==null){
			Debug.LogError("Error MYSTERYBOXAVAILABLE");
			return false;
		}
		IDataSimple dataSimple =(IDataSimple)data; 
		int boxAmount = dataSimple.GetAmount();
		if(boxAmount > 0){
			available = true;
			dataSimple.SetAmount(boxAmount-1);
			PlayerSaveGame.GetInstance().UpdatePurchased(dataSimple,false);//Setting new amount...
		}
		return available;
	}
	
	/// <summary>
	/// Acts only on the run's first request, while actualGUIIndex is still 0.
	/// </summary>
	public bool ShowNextGuiInterface(bool firstTime) {
		bool sucess = false;
		if(firstTime && actualGUIIndex == 0) {
			sucess = ShowNextGuiInterface();
		}
		return sucess;
	}
	
	public bool ShowNextGuiInterface() {
		
		bool sucess = false;
		// If the current entry is a box whose menu is already open, another box is spent and the
		// same menu refreshed. Example with two boxes: the first call spends one and opens the
		// menu, the next spends the last and refreshes. The third finds none, destroys both box
		// menus and the loop moves on to the super box.
		if(guiInterfacesToShow[actualGUIIndex] == GUIManager.GUIInterface.GUI_MYSTERY_BOX && GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_MYSTERY_BOX 
		   || guiInterfacesToShow[actualGUIIndex] == GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX && GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX){
			if(MustShow(guiInterfacesToShow[actualGUIIndex])) {
				GUIManager.GetInstance().RefreshActualGUI();
				sucess = true;
				return sucess;
			} else {
				GUIManager.GetInstance().DestroyInterface(GUIManager.GUIInterface.GUI_MYSTERY_BOX);
				GUIManager.GetInstance().DestroyInterface(GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX);
			}
		}
		while(actualGUIIndex < guiInterfacesToShow.Length) {
			
			GUIManager.GUIInterface tempInterface = guiInterfacesToShow[actualGUIIndex];
			if(MustShow(tempInterface)) {
				GUIManager.GetInstance().ShowMenu(tempInterface);
				sucess = true;
				// Box entries keep the index so the next call can check for another box; every
				// other shown entry advances it.
				if(tempInterface != GUIManager.GUIInterface.GUI_MYSTERY_BOX && tempInterface != GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX) {
					actualGUIIndex++;
				}
				break;
			}
			actualGUIIndex++;
		}
		// If the list ran out without showing a panel, the offer is cleared and the map or normal
		// game-over menu is shown.
		if(!sucess && actualGUIIndex>=guiInterfacesToShow.Length){
			GlobalPurchaseManager.Instance.RemoveRecommendedOffer();
			if(MapLevelManager.Instance.modeMap){
				GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MAP_GAME_OVER);
			}
			else{
				GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_GAMEOVER_1);
			}
		}
		return sucess;
	}


	/// <summary>
	/// The setter lets the missions panel raise the start multiplier to the end one after its bar
	/// rolls over.
	/// </summary>
	public int InitMultiplier{
		get{return initMultiplier;}
		set{initMultiplier = value;}
	}
	
	public int EndMultiplier{
		get{return endMultiplier;}
	}

	
	public float InitMultiplierPercentage{
		get{return initMultiplierPercentage;}
	}
	
	public float EndMultiplierPercentage{
		get{return endMultiplierPercentage;}
	}

	/// <summary>
	/// Returns recorded items in the order they were added, and null once past the end. The index
	/// keeps growing, so every later call also returns null until ResetManager.
	/// GetNextMissionUnlocked works the same way.
	/// </summary>
	public BravoMission GetNextAchievementsUnlocked(){
		BravoMission sucess = null;
		if(achievementsUnlockedIndex < achievementsUnlocked.Count) {
			sucess = achievementsUnlocked[achievementsUnlockedIndex];
		}
		achievementsUnlockedIndex++;
		return sucess;
	}
	
	public BravoMission GetNextMissionUnlocked(){
		BravoMission sucess = null;
		if(missionUnlockedIndex < missionUnlocked.Count) {
			sucess = missionUnlocked[missionUnlockedIndex];
		}
		missionUnlockedIndex++;
		return sucess;
	}
	
	public int HightScore{
		get{return hightScore;}
	}

}
