/*
 * Runs a daily letter challenge over a phrase item. Each day the player takes the five letters of
 * one word. A finished word makes a coin or mystery box reward available, and finishing the fifth
 * word completes the phrase. Progress lives on the phrase item and is saved through
 * PlayerSaveGame, while the deadline, the karma floor and the phrase id live in PlayerPrefs. Most
 * public calls go through GetActualPhraseItemSimple, which also rolls the challenge over once the
 * deadline has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewDailyChallengeManager {
	
	public enum DailyChallengeReward{
		OneLetter,
		OneWord,
		FullPhrase
	}
	
	private const string KARMA_PREF="dailychallenge_karma_pref";
	private const string TIMER_PREF="dailychallenge_timer_pref";
	private const string ACTUAL_PHRASE_PREF="dailychallenge_actualphrase_pref";
	
	/// <summary>
	/// Letter index 5 means all five letters of today's word are taken; word index 4 is the fifth
	/// and last word of a phrase.
	/// </summary>
	private const int WORD_COMPLETED_INDEX=5;
	private const int PHRASE_COMPLETED_INDEX=4;
	
	public const int WORD_LENGHT=5;
	
	private const int NOT_INIT=-1;
	
	public const int MISTERY_BOX_ID=-5000;
	
	/// <summary>
	/// Prize per word index: words 0 to 3 pay 500, 750, 1000 and 1500 coins, and word 4 gives the
	/// mystery box.
	/// </summary>
	private int[] prizes=new int[]{500,750,1000,1500,MISTERY_BOX_ID};
	
	private Dictionary<string,string> translateDictionary=new Dictionary<string, string>();
	
	/// <summary>
	/// Deadline held as UTC seconds, not as a duration; GetTimerToShow subtracts the current time
	/// from it.
	/// </summary>
	private float timer=NOT_INIT;
	private int minKarma = NOT_INIT;
	private int actualPhraseId = NOT_INIT;
	
	private ItemSimple actualPhrase;
	
	private bool needToResetInterface=false;
	
   	public NewDailyChallengeManager()
	{
	}

	/// <summary>
	/// These three properties read PlayerPrefs lazily while the field holds NOT_INIT and write
	/// through on every set, so the values survive restarts.
	/// </summary>
	private float Timer{
		get {
			if (timer==NOT_INIT){
				timer = PlayerPrefs.GetFloat(TIMER_PREF, NOT_INIT);
			}
			return timer;
		}
		set {
			timer = value;
			PlayerPrefs.SetFloat(TIMER_PREF, value);
		}
	}
	
	
	
	private int MinKarma{
		get {
			if (minKarma==NOT_INIT){
				minKarma = PlayerPrefs.GetInt(KARMA_PREF, NOT_INIT);
			}
			return minKarma;
		}
		set {
			minKarma = value;
			PlayerPrefs.SetInt(KARMA_PREF, value);
		}
	}
	
	private int ActualPhraseId{
		get {
			if (actualPhraseId==NOT_INIT){
				actualPhraseId = PlayerPrefs.GetInt(ACTUAL_PHRASE_PREF, NOT_INIT);
			}
			return actualPhraseId;
		}
		set {
			actualPhraseId = value;
			PlayerPrefs.SetInt(ACTUAL_PHRASE_PREF, value);
		}
	}
	
	private static NewDailyChallengeManager dailyChallenge = null;
	
	public static NewDailyChallengeManager Instance{
		get{
			if (dailyChallenge == null){
				dailyChallenge = new NewDailyChallengeManager();
			}
			return dailyChallenge;
		}
	}

	
	/// <summary>
	/// Loads the saved phrase by id; with no saved id it picks one by karma and starts a new
	/// deadline. Once the deadline passes, any uncollected reward is dropped. A finished word with
	/// words left moves on, so word 2 at letter 5 becomes word 3 at letter 0. Anything else
	/// discards the phrase, so word 2 at letter 3 starts over.
	/// </summary>
	private ItemSimple GetActualPhraseItemSimple(){
		if (actualPhrase == null){
			if (ActualPhraseId!=NOT_INIT){
				actualPhrase = GetPhraseById(ActualPhraseId);
			}else{
				actualPhrase = GetPhraseByKarma(GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_DAILY_CHALLENGE_PHRASE));
				Timer= DateUtils.GetUtcToFinishDayInSeconds();
				ActualPhraseId =actualPhrase.GetID();
			}
		}
		if (IsTimeOver()){
			PlayerSaveGame.GetInstance().SetDailyChallengeRewardAvailable(false);
			if (IsTodaysWordCompleted(actualPhrase) && !IsActualPhraseCompleted(actualPhrase)){
				NextWord(actualPhrase);
				needToResetInterface=true;
			}else{
				ResetActualPhrase();
				// ResetActualPhrase cleared the id and the deadline, so this call takes the
				// pick-by-karma path with IsTimeOver false, which ends the recursion.
				actualPhrase =GetActualPhraseItemSimple();
				needToResetInterface=true;
			}
		}
		return actualPhrase;
	}
	
	public string GetActualPhrase(){
		return TranslateName(GetActualPhraseItemSimple());
	}
	
	private ItemSimple GetPhraseById(int phraseId){
		List<IData> list = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_DAILY_CHALLENGE_PHRASE);
		foreach (IData item in list)
		{
			if (item is ItemSimple && item.GetID() ==phraseId){
				return (ItemSimple)item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Picks the first phrase whose karma is at or below MinKarma and raises its karma to
	/// MinKarma+1, so it waits until the floor rises. With no match the floor goes up by one and
	/// the search repeats. Example: floor 0 with karmas 1, 0, 2 picks the second phrase; next time
	/// 1, 1, 2 has no match, so the floor becomes 1 and the first phrase is picked.
	/// </summary>
	private ItemSimple GetPhraseByKarma(List<IData> phrases){
		ItemSimple phrase=null;
		if (phrases != null && phrases.Count >0){
			foreach (IData purchasableItem in phrases)
			{
				if (purchasableItem is ItemSimple){
					ItemSimple itemPhrase = (ItemSimple)purchasableItem;
					if (MinKarma >=GetKarma(itemPhrase)){
						phrase = itemPhrase;
						SetKarma (phrase, MinKarma+1);
						break;
					}
				}else{
					// Breaking right after the removal keeps the enumerator off the changed list;
					// the floor then rises and the shorter list is searched again.
					phrases.Remove(purchasableItem);
					break;
				}
			}
			if (phrase == null){
				MinKarma ++;
				phrase=GetPhraseByKarma(phrases);
			}
			
		}
		return phrase;
	}
	
	private void ResetPhrase(ItemSimple phraseSimple){
		if (phraseSimple!=null){
			SetActualLetterIndex (phraseSimple, 0);
			SetActualWordIndex (phraseSimple, 0);
			Commit (phraseSimple);
		}
	}
	private void ResetActualPhrase(){
		if (actualPhrase!=null){
			SetActualLetterIndex (actualPhrase, 0);
			SetActualWordIndex (actualPhrase, 0);
			ActualPhraseId=NOT_INIT;
			Timer=NOT_INIT;
			Commit (actualPhrase);
		}
		actualPhrase=null;
	}
	/// <summary>
	/// Progress reuses the item's counters: amount holds the letter index, max amount holds the
	/// word index and item value holds the karma.
	/// </summary>
	private void SetActualLetterIndex(ItemSimple phrase, int actualLetter){
		phrase.SetAmount(actualLetter);
	}
	
	private void SetActualWordIndex(ItemSimple phrase, int actualWord){
		phrase.SetMaxAmount(actualWord);
	}
	
	private void SetKarma(ItemSimple phrase, int karma){
		phrase.SetItemValue(karma);
	}
	
	public int GetActualLetterIndex(){
		return GetActualLetterIndex(GetActualPhraseItemSimple());
	}
	
	private int GetActualLetterIndex(ItemSimple phrase){
		return phrase.GetAmount();
	}
	private int GetActualWordIndex(ItemSimple phrase){
		return phrase.GetMaxAmount();
	}
	
	private int GetKarma(ItemSimple phrase){
		return (int)phrase.GetItemValue();
	}
	
	/// <summary>
	/// Returns a space when there is nothing to hand out, either because the day is over or because
	/// the word's five letters are already taken.
	/// </summary>
	public char GetNextLetter(){
		char letter=' ';
		ItemSimple phrase =GetActualPhraseItemSimple();
		if (!IsTimeOver() && !IsTodaysWordCompleted(phrase)){
			letter=GetLetter(phrase);
			if (letter.Equals(' ')){
				Debug.LogError("Algo ha ido mal: no se ha encontrado ninguna letra en la posición que debería. Frase: "+TranslateName(phrase)+"  Word ("+GetActualWordIndex(phrase)+"): "+GetWord(phrase)+"  Letter ("+GetActualLetterIndex(phrase)+"): "+letter);
			}
		}
		return letter;
	}
	
	/// <summary>
	/// Advances one letter, saves, and then classifies the result. Going from 4 to 5 on word 2
	/// gives OneWord, on word 4 it gives FullPhrase, and anything else gives OneLetter. Only a
	/// finished word or phrase makes a reward available.
	/// </summary>
	public DailyChallengeReward NewLetterTaken(){
		DailyChallengeReward result;
		ItemSimple phrase =GetActualPhraseItemSimple();
		SetActualLetterIndex(phrase, GetActualLetterIndex(phrase)+1);
		Commit(phrase);
		if (IsActualPhraseCompleted(phrase)){
			result=DailyChallengeReward.FullPhrase;
		}else if (IsTodaysWordCompleted(phrase)){
			result=DailyChallengeReward.OneWord;
		}else{
			result=DailyChallengeReward.OneLetter;
		}
		if (result!=DailyChallengeReward.OneLetter){
			PlayerSaveGame.GetInstance().SetDailyChallengeRewardAvailable(true);
		}
		return result;
	}
	
	public string GetActualWord(){
		return GetWord(GetActualPhraseItemSimple());
	}
	
	/// <summary>
	/// Splits the localized phrase on single spaces, so the word index must stay below the
	/// translation's word count.
	/// </summary>
	private string GetWord(ItemSimple phrase){
		string name = TranslateName(phrase);
		string[] words = name.Split(' ');
		return words[GetActualWordIndex(phrase)];
	}
	
	private char GetLetter(ItemSimple phrase){
		return GetWord(phrase)[GetActualLetterIndex(phrase)];
	}
	
	private void NextWord(ItemSimple phrase){
		SetActualWordIndex(phrase,GetActualWordIndex(phrase)+1);
		SetActualLetterIndex(phrase, 0);
		Timer= DateUtils.GetUtcToFinishDayInSeconds();
		Commit(phrase);
	}

	/// <summary>
	/// The amount goes in the x component, and a word index past the prize table leaves a zero
	/// price. Example: word 2 gives (1000, 0, 0).
	/// </summary>
	public Vector3 GetActualWordPrice(){
		Vector3 price=Vector3.zero;
		int dayNumber=GetDayNumber();
		if (dayNumber < prizes.Length){
			price[0]= prizes[dayNumber];
		}
		return price;
	}
	
	
	public string GetActualWordPriceIconString(){
		Vector3 price = GetActualWordPrice();
		string iconString = string.Empty;
		if (price[0] == MISTERY_BOX_ID){
			iconString = "item_bigmistery_box";
		}else{
			iconString = FillUI.GetIconPriceName(price);
		}	
		return iconString;
	}
	
	/// <summary>
	/// Past the last prize it wraps to the first, because finishing word 4 ends the phrase and the
	/// next one starts at word 0; so word 4 gives 500.
	/// </summary>
	public Vector3 GetNextWordPrice(){
		Vector3 price=Vector3.zero;
		int dayNumber=GetDayNumber() +1;
		if (dayNumber < prizes.Length){
			price[0]= prizes[dayNumber];
		}else{
			price[0]= prizes[0];
		}
		return price;
	}
	
	
	/// <summary>
	/// Pays only while a reward is flagged and clears the flag afterwards, so repeat calls do
	/// nothing. While paused, a mystery box goes through ConsumeItemSimple instead of opening its
	/// screen.
	/// </summary>
	public void CollectReward(bool isPause){
		if (PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable()){
		
			Vector3 price=GetActualWordPrice();
			if (price[0] == MISTERY_BOX_ID){
				SFGameAnalyticsManager.Instance.ForrestEventTracker.superMisteryBox = true;
				if (isPause){
					GlobalItemManager.Instance.ConsumeItemSimple(GlobalItemManager.DB_ID_SUPER_MISTERY_BOX, -1);
				}else{
					GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_SUPER_MISTERY_BOX);
				}
			}else{
				SceneAssembler.GetInstance().AddCoins(price);
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(SFGameAnalyticsManager.CoinTransaction.DailyChallenge,null,price);
			}
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackDailyChallengeCompleted(GetDayNumber());
			PlayerSaveGame.GetInstance().SetDailyChallengeRewardAvailable(false);
			needToResetInterface =true;
		}
	}
	
	public int GetDayNumber(){
		return GetActualWordIndex(GetActualPhraseItemSimple());
	}
	
	/// <summary>
	/// Example: a deadline of 90000 and a current time of 86400 leave 3600 seconds, shown as
	/// 01:00:00. An unset deadline of -1, or one that has passed, returns null and flags an
	/// interface reset.
	/// </summary>
	public string GetTimerToShow(){
		double utcNow = DateUtils.GetUtcNowInSeconds();
		float remainingTime=Timer;
		remainingTime = (float)(remainingTime - utcNow);
		if (remainingTime<=0){
			needToResetInterface=true;
			return null;
		}
		return ParseIntoTimer(remainingTime);
	}
	
	public string ParseIntoTimer(float seconds){
		float [] hms = DateUtils.GetHMS(seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", hms[DateUtils.INDEX_HOUR], hms[DateUtils.INDEX_MINUTE], hms[DateUtils.INDEX_SECOND]);
	}
	
	private bool IsTimeOver(){
		return (Timer!=NOT_INIT && DateUtils.GetUtcNowInSeconds() > Timer); 
	}
	
	public bool IsActualPhraseWaiting(){
		ItemSimple phrase =GetActualPhraseItemSimple();
		return IsTodaysWordCompleted(phrase) && !IsTimeOver();
	}
	
	private bool IsActualPhraseCompleted(ItemSimple phrase){
		return GetActualLetterIndex(phrase)== WORD_COMPLETED_INDEX && GetActualWordIndex(phrase)== PHRASE_COMPLETED_INDEX;
	}
	
	private bool IsTodaysWordCompleted(ItemSimple phrase){
		return GetActualLetterIndex(phrase) == WORD_COMPLETED_INDEX;
	}
	
	private void Commit(ItemSimple phrase){
		PlayerSaveGame.GetInstance().UpdatePurchased(phrase, false);
	}
	
	
	
	private string TranslateName(ItemSimple itemSimple){
		string key = itemSimple.GetName();
		string text = TranslatePhrase(key);
		if (text == null){
			text = key;
		}
		return text;
	}
	/// <summary>
	/// A result equal to the key counts as untranslated and is not cached, so such keys go to
	/// Localization again on each call; a null result falls back to the key.
	/// </summary>
	private string TranslatePhrase(string keyText){
		string result = null; 
		if (translateDictionary.ContainsKey(keyText)){
			result = translateDictionary[keyText];
		}else{
			result = Localization.Get(keyText);
			if (result!=null && !result.Equals(keyText)){
				translateDictionary.Add(keyText, result);
			}
		}	
		if (result == null){
			result =keyText;
		}
		return result;
	}
	
	public bool IsResetGraphicInterface(){
		return needToResetInterface;
	}
		
	#region testingMethods
	
	public void TestReduceTime(float seconds){
		Timer = Timer - seconds;
	}
	
	public void TestResetTime(){
	}
		
	public void TestNewLetter(){
	}
		
	#endregion
}
