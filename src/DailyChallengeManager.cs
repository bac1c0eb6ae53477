/*
 * Runs a daily challenge that reveals a localized phrase letter by letter, stored in saved
 * ItemSimple records. In each record the amount is the index of the last revealed character (-1
 * for none), the max amount is the last index that may be revealed today, and the item value is a
 * positive deadline or a negated unlock time. GetActualPhraseItemSimple chooses and caches the
 * working phrase, and most public methods read through it. RefreshTodayWord opens segments,
 * GetNextLetter and NewLetterTaken reveal letters, and the timer methods decide when a wait ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyChallengeManager {
    /// <summary>
    /// Means "no pending short word" in GetActualWord, the amount of a phrase with nothing
    /// revealed, and "no timer shown yet" for lastCheckWasPositive.
    /// </summary>
    private const int NO_MIN_INDEX = -1;
    /// <summary>
    /// Words shorter than this, such as "la", are joined to the word that follows, both when
    /// today's segment is widened and when the word to show is picked.
    /// </summary>
    private const int MIN_LETTERS_TO_BE_A_WORD = 4;
    private const float TIME_TO_ADD_PER_WORD = 86400f;

    public enum DailyChallengeReward {
        OneLetter,
        OneWord,
        FullPhrase
    }

    /// <summary>
    /// Word prices by day: GetActualWordPrice indexes this with the day number minus one, so day 1
    /// costs 500, day 4 costs 1500 and day 5 onward gets a zero price.
    /// </summary>
    int[] prizes = new int[] {
        500,
        750,
        1000,
        1500};

    ItemSimple actualPhrase = null;
    bool resetGraphicInterface = false;
    bool resetGraphicInterfaceNewWord = false;
    System.Collections.Generic.Dictionary<string, string> translateDictionary = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Sign of the stored time at the last shown timer: 1 for a deadline, 0 for a wait, -1 before
    /// any timer was shown.
    /// </summary>
    int lastCheckWasPositive = NO_MIN_INDEX;
    /// <summary>
    /// Static flag consumed by the first IsTimeOver call that sees it, whichever phrase that call
    /// checks.
    /// </summary>
    static bool forceTimeOver = false;

    #region SINGLETON
    private static DailyChallengeManager dailyChallenge = null;

    public static DailyChallengeManager Instance {
        get {
            if (dailyChallenge == null) {
                dailyChallenge = new DailyChallengeManager ();
            }
            return dailyChallenge;
        }
    }
    #endregion

    /// <summary>
    /// Gets the actual phrase, calculating which is free or 
    /// without time limit or the first one
    /// </summary>
    ItemSimple GetActualPhraseItemSimple() {
        ItemSimple result = null;
        bool initActual = true;
        if (actualPhrase == null
            || IsCompleted(actualPhrase)
			|| IsTimeOver(actualPhrase)) {
            // Gets the n phrase
            List<IData> phrases = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_DAILY_CHALLENGE_PHRASE);
            // Gets an unloked phrase OR the actual phrase
            foreach (IData item in phrases) {
                if (!(item is ItemSimple)) {
                    continue;
                }
                ItemSimple itemSimple = (ItemSimple)item;
                // Actual phrase.
                if (IsCompleted(itemSimple)) {
                    continue;
                }
                // An uncompleted phrase with a positive max amount is resumed, and one whose
                // deadline passed is reset and skipped; otherwise the last uncompleted phrase in
                // list order is taken.
                if (IsActualPhrase(itemSimple)) {
                    if (IsTimeOver(itemSimple)) {
                        // Resets the expired phrase so it loses its progress.
                        ResetActualPhrase(itemSimple);
                        continue;
                    }
                    // Have to wait a new word!
                    result = itemSimple;
                    initActual = false;
                    break;
                }
                // Not completed (the last one when all are locked)
                result = itemSimple;
            }
            // When no phrase was chosen, all are reset and this method runs again through
            // ResetAllPhrases, which sets actualPhrase itself.
            if (result == null) {
                result = ResetAllPhrases(phrases);
            }
            else {
                // A newly chosen phrase gets its first segment opened; a resumed phrase keeps its
                // progress.
                if (initActual) {
                    InitActualPhrase(result);
                }
                actualPhrase = result;
            }
            // Reached only during a rescan; a still-valid cached phrase skips this, and
            // TryRefreshTodayWord covers that path.
            if (IsWaitTimeOver(actualPhrase)) {
                RefreshTodayWord(actualPhrase);
            }
        }
        return actualPhrase;
    }

    /// <summary>
    /// Sets each phrase to amount -1 and max 0 and saves it, leaving the stored time as is; entries
    /// are cast directly, so the list must hold only ItemSimple items.
    /// </summary>
    public ItemSimple ResetAllPhrases(List<IData> phrases) {
        foreach (IData item in phrases) {
            ItemSimple itemSimple = (ItemSimple)item;
            itemSimple.SetAmount(NO_MIN_INDEX);
            itemSimple.SetMaxAmount(0);
            PlayerSaveGame.GetInstance().UpdatePurchased(itemSimple, false);
        }
        return GetActualPhraseItemSimple();
    }

    public bool IsActualPhraseWaiting() {
        ItemSimple phrase = GetActualPhraseItemSimple();
        return IsTodayCompleted(phrase);
    }

    public int GetDayNumber() {
        string accomplishedPhrase = GetAcomplishedPhrase();
        // Counts the space-separated pieces of the revealed prefix: "la casa" gives 2, and an
        // empty prefix splits into one empty piece, giving 1.
        int result = accomplishedPhrase.Split(' ').Length;
        if (result == 0) {
            result++;
        }
        return result;
    }

    public string GetActualPhrase() {
        ItemSimple phrase = GetActualPhraseItemSimple();
        string key = phrase.GetName();
        string result = Localization.Get(key);
        return result;
    }

    public string GetAcomplishedPhrase() {
        ItemSimple phrase = GetActualPhraseItemSimple();
        string name = TranslateName(phrase);
        int conseguidas = phrase.GetAmount();
        // An amount of -1 yields an empty string; amount 6 on "la casa roja" yields "la casa".
        return name.Substring(0, conseguidas+1); // Amount is the realindex!
    }

    /// <summary>
    /// Gets the actual word.
    /// </summary>
    /// <returns>The actual word.</returns>
    /// <description>
    /// value[0] w accomplished
    /// value[1] w additional (very short words like 'la')
    /// </description>
    public string[] GetActualWord() {
        ItemSimple phrase = GetActualPhraseItemSimple();
        int acanza = phrase.GetMaxAmount();
        string name = TranslateName(phrase);
        int accomplishWordsCount = 0;
        char[] space = new char[]{' '};
        string[] words = name.Split(space);
        int minIndex = NO_MIN_INDEX;
        int result = 0;
        // Trace for "la casa roja" with max 6: "la" is short, so minIndex becomes 0, and the
        // count, plus one per space, reaches 2+1+4=7 at "casa", so value[0] is "la casa".
        for (int i = 0; i < words.Length; i++) {
            string word = words[i];
            int wordCount = word.Length;
            accomplishWordsCount += word.Length;
            // A short word that is not the last one sets minIndex only when none is pending, so it
            // is shown together with the following long word; a long word clears it.
            if (wordCount < MIN_LETTERS_TO_BE_A_WORD && minIndex == NO_MIN_INDEX && i < words.Length - 1) {
                minIndex = i;
            }
            else {
                if (accomplishWordsCount >= acanza) {
                    result = i;
                    break;
                }
                minIndex = NO_MIN_INDEX;
            }
            accomplishWordsCount++;
        }

        string accomplishedWords = (minIndex == NO_MIN_INDEX)
            ? words[result]
            : words[minIndex] + " " + words[result];

        // Segment length minus letters still allowed today: with amount 3, 7-(6-3)=4 gives "la c";
        // on a fresh phrase, amount -1 gives 7-7=0 and an empty string.
        int newAccomplished = accomplishedWords.Length - (phrase.GetMaxAmount() - phrase.GetAmount());

        string additionalWords = newAccomplished > 0
            ? accomplishedWords.Substring(0, newAccomplished)
            : string.Empty;

        string[] resultWords = new string[] { accomplishedWords, additionalWords };

        return resultWords;
    }

    public Vector3 GetActualPhrasePrice() {
        Vector3 result = Vector3.zero;
        result[1] = 1;
        return result;
    }

    public string GetActualWordPriceString() {
        Vector3 value = GetActualWordPrice();
        string result = null;
        // The first positive component becomes the label, so a zero price, as on day 5 onward,
        // returns null.
        for (int i = 0; i < 3; i++) {
            float item = value[i];
            if (item > 0) {
                result = "x" + item;
                break;
            }
        }
        return result;
    }

    public string GetActualPhrasePriceString() {
        Vector3 value = GetActualPhrasePrice();
        string result = null;
        for (int i = 0; i < 3; i++) {
            float item = value[i];
            if (item > 0) {
                result = "X" + item;
                break;
            }
        }
        return result;
    }

    public string GetActualWordPriceIconString() {
        Vector3 value = GetActualWordPrice();
        return FillUI.GetIconPriceName(value);
    }

    public string GetActualPhrasePriceIconString() {
        Vector3 value = GetActualPhrasePrice();
        return FillUI.GetIconPriceName(value);
    }

    public Vector3 GetActualWordPrice() {
        Vector3 result = Vector3.zero;
        int number = GetDayNumber() - 1;
        if (number < prizes.Length) {
            // I dont' want to rename, so -1 there.
            result[0] = prizes[number];
        }
        return result;
    }

    #region PRIVATE
    private void InitActualPhrase(ItemSimple phrase) {
        RefreshTodayWord(phrase);
    }

    private void Commit(ItemSimple phrase) {
        PlayerSaveGame.GetInstance().UpdatePurchased(phrase, false);
    }

    private string TranslateName(ItemSimple itemSimple) {
        string keyText = itemSimple.GetName();
        string result = TranslatePhrase(keyText);
        if (result == null) {
            result = keyText;
        }
        return result;
    }

    private string TranslatePhrase(string keyText) {
        string result = null;
        // Optimization
        if (translateDictionary.ContainsKey(keyText)) {
            result = translateDictionary[keyText];
        }
        else {
            result = Localization.Get(keyText);
            if (result != null && ! result.Equals(keyText)) {
                // Optimization. Only locs are saved!
                translateDictionary.Add(keyText, result);
            }
        }
        if (result == null) {
            result = keyText;
        }
        return result;
    }

    public char GetNextLetter() {
        char result = ' ';
        ItemSimple phrase = GetActualPhraseItemSimple();
        // Returns a space when the deadline has passed or today's letters are used up; this
        // IsTimeOver call may also consume a forced time-over flag.
        if (IsTimeOver(phrase) || IsTodayCompleted(phrase)) {
            // Cant read more words, have to wait.
        }
        else {
            int acanza = phrase.GetAmount();
            string name = TranslateName(phrase);
            result = name[acanza + 1];
            // A space is stepped over by saving the amount past it: with amount 1 on "la casa",
            // index 2 is a space, so the amount becomes 2 and 'c' is returned.
            if (result.Equals(' ')) {
                acanza++;
                result = name[acanza + 1];
                phrase.SetAmount(acanza);
                Commit(phrase);
            }
        }
        return result;
    }

    public DailyChallengeReward NewLetterTaken() {
        ItemSimple phrase = GetActualPhraseItemSimple();
        int acanza = phrase.GetAmount();
        int actual = phrase.GetMaxAmount();
        if (acanza < actual) {
            phrase.SetAmount(acanza + 1);
            Commit(phrase);
        }
        else {
            // Cant happens... show error?
            Debug.LogError(phrase.GetName() + " cant get new letters (until 24 hours)");
        }
        DailyChallengeReward result = (DailyChallengeReward)((phrase.GetAmount() != phrase.GetMaxAmount())
            ? DailyChallengeReward.OneLetter
            : DailyChallengeReward.FullPhrase);
        // Finishing today's segment while a deadline runs turns the stored time into the negated
        // DateUtils.GetUtcToFinishDayInSeconds value, an unlock time; unless the whole phrase is
        // complete, the reward is reported as OneWord.
        if (result.Equals(DailyChallengeReward.FullPhrase) && phrase.GetItemValue() > 0) {
			// Next day for more time, so the player could have more words...
            phrase.SetItemValue(-DateUtils.GetUtcToFinishDayInSeconds());
            Commit(phrase);
            if (IsCompleted(phrase)) {
				// Wont be completed, cause we have a new phrase to discover...
			}
			else {
                result = DailyChallengeReward.OneWord;
            }
        }
        return result;
    }

    private bool IsWaitTimeOver(ItemSimple phraseSimple) {
        bool result = false;
        // A negative stored time is an unlock time; the wait is over once its magnitude is
        // positive and earlier than now.
        float unlockTime = - phraseSimple.GetItemValue();
        if (unlockTime > 0 && unlockTime < DateUtils.GetUtcNowInSeconds()) {
            result = true;
        }
        return result;
    }

    private bool IsTimeOver(ItemSimple phraseSimple) {
        bool result = false;
        float endTime = phraseSimple.GetItemValue();
        // A forced flag wins and is cleared here, so only the first check after ForceTimeOver
        // returns true for it.
        if (forceTimeOver || (endTime > 0 && endTime < DateUtils.GetUtcNowInSeconds())) {
            result = true;
            forceTimeOver = false;
        }
        return result;
    }
    
    /// <summary>
    /// GetTimerToShow calls this once a wait has run out, so the next GetActualPhraseItemSimple
    /// rescans and the elapsed wait opens the next segment.
    /// </summary>
    public void ForceTimeOver() {
        forceTimeOver = true;
    }

    private void ResetActualPhrase(ItemSimple phraseSimple) {
        if (phraseSimple != null) {
            phraseSimple.SetAmount(NO_MIN_INDEX);
            phraseSimple.SetMaxAmount(0);
            phraseSimple.SetItemValue(0);
            Commit(phraseSimple);
        }
    }

    private bool IsCompleted(ItemSimple phraseSimple) {
        bool result = false;
        // Amount is the realindex!
        int actual = phraseSimple.GetAmount();
        string name = TranslateName(phraseSimple);
        // Complete once the amount reaches the last index, e.g. 11 for the twelve characters of
        // "la casa roja".
        if (actual >= name.Length - 1) {
            result = true;
        }
        return result;
    }

    private bool IsActualPhrase(ItemSimple phraseSimple) {
        bool result = false;
        if (! IsCompleted(phraseSimple)) {
            int acanza = phraseSimple.GetMaxAmount();
            if (acanza > 0) {
                result = true;
            }
        }
        return result;
    }

    private bool IsTodayCompleted(ItemSimple phrase) {
        int conseguidas = phrase.GetAmount();
        int today = phrase.GetMaxAmount();
        return conseguidas >= today;
    }

    public bool TryRefreshTodayWord(ItemSimple phrase) {
        bool result = false;
        if (phrase.GetMaxAmount() ==  phrase.GetAmount()
            && phrase.GetItemValue() < 0
            && (- phrase.GetItemValue()) <  DateUtils.GetUtcNowInSeconds()) {
            RefreshTodayWord(phrase);
            result = true;
        }
        return result;
    }

    private void RefreshTodayWord(ItemSimple phrase) {
        IncrementMaxAmount(phrase);
        // Amount is the realIndex!
        int conseguidas = phrase.GetAmount();
        // A fresh phrase keeps amount -1, so index 0 is the next letter; otherwise the amount
        // steps over the space after the previous segment, 6 to 7, so the next letter is at 8.
        if (conseguidas >= 0) {
            phrase.SetAmount(conseguidas + 1);
        }
        // Time travel forward... for the next day.
		phrase.SetItemValue(DateUtils.GetUtcToFinishDayInSeconds());
        resetGraphicInterfaceNewWord = true;
        Commit(phrase);
    }

    /// <summary>
    /// Puts the max amount of the current phrase to the next point 
    /// (without splitting words...)
    /// </summary>
    /// <param name="phrase">Phrase.</param>
    private void IncrementMaxAmount(ItemSimple phrase) {
        int acanza = phrase.GetMaxAmount();
        // From the last letter of the previous segment, +2 skips the space to the next word's
        // first letter, so 6 becomes 8; a max of 0 is a fresh phrase, and scanning starts at 0.
        if (acanza != 0) {
            acanza += 2;
        }
        string name = TranslateName(phrase);
        if (name.Length > acanza + 1) {
            int wordsLength = 0;
            int spaces = 0;
            // A space ends the segment once four letters are counted since the scan start or at a
            // second space, and the last character always ends it: in "la casa roja" the space at
            // 7 stops with max 6, and from 8 the scan ends at 11.
            for (int index = acanza; index < name.Length; index++) {
                if (name[index].Equals(' ') || (name.Length == (index + 1))) {
                    spaces++;
                    // Two blank spaces will be between big words
                    if (wordsLength >= MIN_LETTERS_TO_BE_A_WORD || spaces > 1
                        || name.Length == (index + 1)) {
                        if (name.Length != (index + 1)) {
                            index--;
                        }
                        acanza = index;
                        break;
                    }
                }
                else {
                    wordsLength++;
                }
            }
        }
        phrase.SetMaxAmount(acanza);
    }

    /// <summary>
    /// Gets the stored time of the actual phrase, or 0 if there is none.
    /// </summary>
    /// <returns>The stored time.</returns>
    float GetTime() {
        ItemSimple phrase = GetActualPhraseItemSimple();
        return (phrase != null) ? phrase.GetItemValue() : 0;
    }

    /// <summary>
    /// Gets the timer to show. Returns null if nothing to show, could
    /// be the time to wait until the next phrase, the time to wait
    /// as the word, o the time to discover a new word.
    /// </summary>
    /// <returns>The timer to show.</returns>
    public string GetTimerToShow() {
        double utcTime = DateUtils.GetUtcNowInSeconds();
        // Stored time;
        float item = GetTime();
        bool show = true;
        int item1 = (item > 0) ? 1 : 0;
        if (item > 0) {
            item = (float)(item - utcTime);
        }
        else {
            // A zero or negative stored time counts down to its unlock time; once that has passed,
            // or with no time stored, the timer is hidden.
            item = (float)(- item - utcTime);
            if (item <= 0) {
                show = false;
            }
        }
        string result = null;
        if (show) {
            result = ParseIntoTimer(item);
            // The interface is flagged when the sign has flipped since the last shown timer or the
            // countdown reached zero; the initial -1 never counts as a flip.
            this.resetGraphicInterface = (lastCheckWasPositive != NO_MIN_INDEX && lastCheckWasPositive != item1);
            this.resetGraphicInterface = this.resetGraphicInterface || item <= 0;
            lastCheckWasPositive = item1;
        }
        else {
            // An elapsed wait forces a time-over, so the next phrase lookup rescans and opens the
            // next segment.
            this.resetGraphicInterface = true;
            this.ForceTimeOver();
        }
        return result;
    }

    /// <summary>
    /// Parses the seconds into timer, the "HH:MM:SS" string
    /// </summary>
    /// <returns>The into timer.</returns>
    /// <param name="seconds">Seconds.</param>
    public string ParseIntoTimer(float seconds) {
		float[] hms = DateUtils.GetHMS(seconds);
		// hms[3], hms[2] and hms[1] are formatted as two-digit hours, minutes and seconds in that
		// order.
		string result = string.Format("{0:00}:{1:00}:{2:00}", hms[3], hms[2], hms[1]);
        return result;
    }

    public bool IsResetGraphicInterface() {
        bool result = resetGraphicInterfaceNewWord || resetGraphicInterface;
        resetGraphicInterfaceNewWord = false;
        resetGraphicInterface = false;
        return result;
    }

    #endregion

    #region TEST
    public void TestReduceTime(float seconds) {
        ItemSimple phrase = GetActualPhraseItemSimple();
        // A positive deadline moves s seconds earlier, while a negative wait value grows in
        // magnitude, so its unlock time moves later; nothing is saved.
        phrase.SetItemValue((phrase.GetItemValue() - seconds));
    }

    public void TestResetTime() {
        ItemSimple phrase = GetActualPhraseItemSimple();
        float utcTime = (float)DateUtils.GetUtcNowInSeconds();
        float newTime = (phrase.GetItemValue() > 0) ?
            (1 + utcTime)
                : (-1 - utcTime);
        phrase.SetItemValue(newTime);
    }
    #endregion
}
