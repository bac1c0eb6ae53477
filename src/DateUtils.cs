/*
 * Builds time counts from the local clock (DateTime.Now), including seconds since the start of
 * 2014 with 365-day years and milliseconds since midnight. It also gives the seconds value at the
 * next midnight and splits seconds into hours, minutes and seconds. GetUtcNowInSeconds stores its
 * result so that GetUtcNowInSecondsCached can return it without reading the clock again.
 */
using UnityEngine;
using System;

public class DateUtils {
	
	public const int YEARS_OFFSET = 2014;
	public const int DAYS_IN_A_YEAR = 365;
	public const float SECONDS_IN_A_DAY  = 86400;
	public const float SECONDS_IN_AN_HOUR   = 3600;
	public const float SECONDS_IN_A_MINUTE   = 60;
	
	public const int INDEX_HOUR  = 3;
	public const int INDEX_MINUTE  = 2;
	public const int INDEX_SECOND  = 1;
	public const int INDEX_MILLIS  = 0;
	
	private const float NO_CALCULATED = -1;
	
	private static double lastNumber = NO_CALCULATED;
	
	public static double GetUtcNowInSeconds (){
		
		System.DateTime now = System.DateTime.Now;
		
		// DayOfYear starts at 1. For example, 2 January 2015 at 00:00:00 gives 1*365*86400 +
		// 2*86400 = 31,708,800.
		double seconds = (now.Year - YEARS_OFFSET) * DAYS_IN_A_YEAR * SECONDS_IN_A_DAY;
		seconds += now.DayOfYear * SECONDS_IN_A_DAY;
		
		seconds += now.Hour * SECONDS_IN_AN_HOUR;
		seconds += now.Minute * SECONDS_IN_A_MINUTE;
		seconds += now.Second;
		lastNumber = seconds;

		return seconds;
	}
	
	/// <summary>
	/// Milliseconds since local midnight; for example, 01:00:00.250 gives 3,600,250.
	/// </summary>
	public static float GetUtcNowInMillis (){
		
		System.DateTime now = System.DateTime.Now; 

		float seconds = now.Hour * SECONDS_IN_AN_HOUR;
		seconds += now.Minute * SECONDS_IN_A_MINUTE;
		seconds += now.Second;
		
		return now.Millisecond + seconds * 1000;
	}
	
	/// <summary>
	/// Adds a day and subtracts the seconds already elapsed today, giving the GetUtcNowInSeconds
	/// value of the next midnight. At 18:00 that adds 86400 - 64800 = 21,600.
	/// </summary>
	public static float GetUtcToFinishDayInSeconds(){
		double now = GetUtcNowInSeconds();
		
		System.DateTime date = System.DateTime.Now; 
		int hour = date.Hour;
		int minute = date.Minute;
		int second = date.Second;
		
		float hh = (hour*SECONDS_IN_AN_HOUR);
		float mm = (minute*SECONDS_IN_A_MINUTE);
		float ss = (second);
		
		now = now + SECONDS_IN_A_DAY  - hh - mm - ss;
		return (float)now;
	}
	
	/// <summary>
	/// Returns the last value stored by GetUtcNowInSeconds and reads the clock only when none has
	/// been computed yet, so the result can be old.
	/// </summary>
	public static double GetUtcNowInSecondsCached (){
		
		if (lastNumber == NO_CALCULATED){
			lastNumber = GetUtcNowInSeconds();
		}
		
		double number = lastNumber;
		return number;
	}

	
	/// <summary>
	/// The array order matches INDEX_MILLIS to INDEX_HOUR, and the millis slot is always 0. For
	/// example, 3725 gives {0, 5, 2, 1}.
	/// </summary>
	public static float[] GetHMS (float seconds){
		
		float hours = (int)(seconds / SECONDS_IN_AN_HOUR);
		seconds -= (hours * SECONDS_IN_AN_HOUR);
		float minutes = (int)(seconds / SECONDS_IN_A_MINUTE);
		seconds -= (minutes * SECONDS_IN_A_MINUTE);
		
		float[] arrayHMS = {0, seconds, minutes, hours};

		return arrayHMS;
	}
}
