/*
 * Assigns each player to an A/B test group once and stores it in PlayerPrefs, so later launches
 * reuse the stored group instead of drawing a new one. InitABTest is the entry point: CheckGroup
 * loads any saved group, AssignGroup draws and saves one only when none was found, and group B
 * then starts loading the alternative config through a coroutine on ConfigManager. CleanABTest
 * deletes both stored keys so that the next InitABTest draws again.
 */
using UnityEngine;

public class ABTestManager {

	public const string PREF_AB_TEST_GROUP = "ab_test_group";
	public const string PREF_AB_TEST_URL = "ab_test_url";

	public enum Group{None, A, B}

	private static ABTestManager _instance;

	private bool groupAlreadyAssigned;

	private Group currentGroup;

	private ABTestManager(){
		Init();
	}

	public static ABTestManager Instance
	{	
		get{
			if (_instance == null)
			{
				_instance = new ABTestManager();
			}
			return _instance;
		}
	}

	private void Init() {
		groupAlreadyAssigned = false;
		currentGroup = Group.None;
	}

	public void InitABTest() {
		CheckGroup();

		if (!groupAlreadyAssigned) {
			AssignGroup();
		}

		Debug.Log("CurrentGroup: "+currentGroup);

		AnalyticsManager.GetInstance().SetFlurryApiKey();

		if (currentGroup == Group.B) {
			ParseAlternativeOptions();
		}
	}

	public void CleanABTest() {
		if (PlayerPrefs.HasKey(PREF_AB_TEST_GROUP)) {
			PlayerPrefs.DeleteKey(PREF_AB_TEST_GROUP);
		}

		if (PlayerPrefs.HasKey(PREF_AB_TEST_URL)) {
			PlayerPrefs.DeleteKey(PREF_AB_TEST_URL);
		}
	}

	/// <summary>
	/// Sets state only when a saved group exists; otherwise the fields stay at their defaults, so
	/// InitABTest goes on to call AssignGroup.
	/// </summary>
	public void CheckGroup() {
		if (PlayerPrefs.HasKey(PREF_AB_TEST_GROUP)) {
			
			currentGroup = (Group)PlayerPrefs.GetInt(PREF_AB_TEST_GROUP, 0);
			groupAlreadyAssigned = true;
		}
	}
	
	private void SaveGroup() {
		PlayerPrefs.SetInt(PREF_AB_TEST_GROUP, (int) currentGroup);
	}

	private void SaveAlternativeUrl() {
		if (currentGroup == Group.B && ConfigManager.GetInstance().ABTestConfig != null && ConfigManager.GetInstance().ABTestConfig.AlternativeConfigUrl != null ) {
			PlayerPrefs.SetString(PREF_AB_TEST_URL, ConfigManager.GetInstance().ABTestConfig.AlternativeConfigUrl);
		}
	}
	
	private void AssignGroup() {
		
		if (ConfigManager.GetInstance().ABTestConfig != null && ConfigManager.GetInstance().ABTestConfig.Enabled) {
			float ratio = ConfigManager.GetInstance().ABTestConfig.AlternativePercentage;

			float rdm = Random.Range(0f, 1f);

			// Example: with AlternativePercentage 0.2, a draw of 0.15 gives B and a draw of 0.5
			// gives A.
			currentGroup = (rdm <= ratio)? Group.B : Group.A;
		}
		else {
			currentGroup = Group.None;
		}
		Debug.Log("Assigning Group: "+currentGroup);
		SaveGroup();
		SaveAlternativeUrl();

		groupAlreadyAssigned = true;
	}

	private void ParseAlternativeOptions() {
		if (ConfigManager.GetInstance().ABTestConfig != null && ConfigManager.GetInstance().ABTestConfig.Enabled) {
			string abTestUrl = ConfigManager.GetInstance().ABTestConfig.AlternativeConfigUrl;
			
			if (abTestUrl != null && abTestUrl.Length > 0) {
				ConfigManager.GetInstance().StartCoroutine("ParseABTestJson", abTestUrl);
			}
		}
	}

	public Group CurrentGroup {
		get{ return currentGroup;}
	}
}
