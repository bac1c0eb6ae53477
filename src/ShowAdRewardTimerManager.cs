/// <summary>
/// Lazily created singleton around one TimerItemSimple, built from a stored timer ID and the
/// interval in Constants.TIME_BETWEEN_SHOWAD_REWARD; MustShowReward only asks that timer whether
/// the reward is due.
/// </summary>
public class ShowAdRewardTimerManager
{
	private TimerItemSimple timerItemSimpleReward;
	
	
	private static ShowAdRewardTimerManager thisManager;

	private ShowAdRewardTimerManager()
	{
		timerItemSimpleReward = new TimerItemSimple(GlobalItemManager.DB_ID_SHOWAD_REWARD_TIMER, Constants.TIME_BETWEEN_SHOWAD_REWARD); //24 horas en segundos.
	}
	
	public static ShowAdRewardTimerManager GetInstance()
	{
		if (thisManager == null){
			thisManager = new ShowAdRewardTimerManager();
		}
		return thisManager;
	}
	
	public bool MustShowReward(){
		return timerItemSimpleReward.mustShowOneTime();
	}

}
