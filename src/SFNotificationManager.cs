/*
 * Schedules local Android reminders through EtceteraAndroid at 18:00 local time: today, and 1, 7,
 * 15 and 30 days ahead. Each slot has a fixed request code, 40 plus 1 through 5.
 * ScheduleNotifications first cancels all five codes, so calling it again replaces the reminders
 * instead of adding more. Nothing is scheduled when the player's notification preference is off.
 * Start schedules the reminders and then checks for pending ones when the component starts.
 */
using UnityEngine;
using System;

public class SFNotificationManager : MonoBehaviour 
{
	#region variables
	private const string NOTIFICATION_TITLE = "Run Forrest Run";
	private const string NOTIFICATION_TEXT = "notification_text_6";
	private const float ONE_DAY_IN_SECONDS = 86400f;
	private const float ONE_WEEK_IN_SECONDS = 604800f;
	private const float ONE_QUARTER_IN_SECONDS = 1209600f;
	private const float ONE_MONTH_IN_SECONDS = 2419200f;
	/// <summary>
	/// Base for request codes. The slots use 41 to 45, and ClearNotifications cancels that same
	/// range.
	/// </summary>
	private const int REQUEST_CODE_OFFSET = 40;
	#endregion
	
	#region random text
	/// <summary>
	/// Localization keys. GetRandomText picks one of these and looks up its translated text.
	/// </summary>
	private static string [] NOTIFICATION_TEXTS = new string [] 
	{
		"notification_text_1",
		"notification_text_2",
		"notification_text_3",
		"notification_text_4",
		"notification_text_5",
		"notification_text_6",
		"notification_text_7",
		"notification_text_8",
		"notification_text_9"
	};	
	#endregion
	
	/// <summary>
	/// notification factory clase que registra las notificaciones
	/// </summary>
	public class NotificationFactory
	{
		public static void ScheduleTodayNotification()
		{
			ScheduleNotification( GetTodayFireDate(), false, 1 );
		}
		
		public static void ScheduleTomorrowNotification()
		{
			ScheduleNotification( GetTomorrowFireDate(), true, 2 );
		}
		
		public static void ScheduleNextWeekNotification()
		{
			ScheduleNotification( GetNextWeekFireDate(), true, 3 );
		}
		
		public static void ScheduleNextQuarterNotification()
		{
			ScheduleNotification( GetNextQuarterFireDate(), true, 4 );
		}
		
		public static void ScheduleNextMonthNotification()
		{
			ScheduleNotification( GetNextMonthFireDate(), true, 5 );
		}
		
		/// <summary>
		/// Dates already in the past are skipped rather than shown at once. The title stays fixed,
		/// and the localized text is passed as both message arguments.
		/// </summary>
		public static void ScheduleNotification (DateTime toThisDate, bool randomMessage, int resultOffset)
		{
			long	delayS = CalculateDelayFromNow ( toThisDate );	
			// For example, a call at 19:00 gives today's 18:00 a delay of -3600, so no
			// notification is set for that slot.
			if ( delayS > 0 )
			{
				string	text = Localization.Get ( NOTIFICATION_TEXT );
				
				if( randomMessage )
				{
					text = GetRandomText();
				}
				
				// Reusing a request code lets ClearNotifications cancel this notification later by
				// the same number.
				EtceteraAndroid.scheduleNotification ( delayS, NOTIFICATION_TITLE, text, text, "com.peltara.runforrestrun", REQUEST_CODE_OFFSET + resultOffset );
			}
		}
		
		/// <summary>
		/// Next's upper bound is exclusive, so the index runs from 0 to 8 and always falls inside
		/// the key array.
		/// </summary>
		public static string GetRandomText()
		{
			string	result =	string.Empty;
			int	seed = (int) System.DateTime.Now.ToFileTime();
			System.Random	rnd =	new System.Random(seed);
			int	index =	rnd.Next( 0 , SFNotificationManager.NOTIFICATION_TEXTS.Length);
			string	key = SFNotificationManager.NOTIFICATION_TEXTS [ index ];
			result =	Localization.Get( key );
			
			return ( result );
		}
		
		/// <summary>
		/// The result is the number of seconds until the given local time, rounded to a whole
		/// number. It is negative when that time has passed.
		/// </summary>
		public static long CalculateDelayFromNow(DateTime toThisDate)
		{
			long	delay = -1;
			
			DateTime	now = DateTime.Now;
			
			// For example, at 17:59:30 with a target of 18:00:00 this returns 30.
			delay =	System.Convert.ToInt64 ( ( toThisDate - now ).TotalSeconds );

			return delay;
		}

        /// <summary>
        /// The result is always 18:00 on the current local date, because additionalTime is 0.
        /// </summary>
        public static DateTime GetTodayFireDate()
		{
			float additionalTime = 0;
			DateTime fire = DateTime.Now.Date.AddHours (18);

            if(additionalTime > 0)
			{
				fire = DateTime.Now.AddSeconds(additionalTime);
         	}

            return fire;
        }

        public static DateTime GetTomorrowFireDate()
		{
			return GetTodayFireDate ().AddDays (1);
      	}

        public static DateTime GetNextWeekFireDate()
		{
			return GetTodayFireDate ().AddDays (7);
			
      	}

        public static DateTime GetNextQuarterFireDate()
		{
			return GetTodayFireDate ().AddDays (15);
      	}

        public static DateTime GetNextMonthFireDate()
		{
			return GetTodayFireDate ().AddDays (30);
      	}
    }
	
	#region class functions
	/// <summary>
	/// Scheduling runs first, then the check for pending notifications.
	/// </summary>
	void Start()
	{
		ScheduleNotifications();
		CheckNotifications();
	}
	#endregion
	#region public static functions
	public static bool NotificationsEnabled
	{
		get
		{
			return PlayerSaveGame.GetInstance().GetPreferenceNotificationsActivate();
		}
	}
	
	/// <summary>
	/// Today's slot is left out while the daily challenge phrase is waiting. The four later slots
	/// are still scheduled.
	/// </summary>
	public static void ScheduleNotifications()
	{
		// Runs even when notifications are disabled, so turning them off removes reminders
		// scheduled earlier.
		ClearNotifications();
		if(NotificationsEnabled)
		{
			bool challengeWaiting = NewDailyChallengeManager.Instance.IsActualPhraseWaiting();
			if(!challengeWaiting)
			{
				NotificationFactory.ScheduleTodayNotification();
			}
			
			NotificationFactory.ScheduleTomorrowNotification();
			NotificationFactory.ScheduleNextWeekNotification();
			NotificationFactory.ScheduleNextQuarterNotification();
			NotificationFactory.ScheduleNextMonthNotification();
		}
	}
	
	
	
	public void CheckNotifications()
	{
		if(NotificationsEnabled)
		{
			EtceteraAndroid.checkForNotifications();
		}
	}
	
	/// <summary>
	/// Cancels request codes 41 to 45, which are exactly the five slots the factory uses.
	/// </summary>
	public static void ClearNotifications()
	{
		for(int i=1;i<=5;i++)
		{
			EtceteraAndroid.cancelNotification( (REQUEST_CODE_OFFSET + i ) );
		}
	}
	#endregion
}
