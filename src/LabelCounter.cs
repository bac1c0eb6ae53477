/*
 * Animates a UILabel toward a target number. SetActualCoins stores the target and schedules
 * DownCounter, which runs every 0.05 seconds, closes half the remaining gap plus one, and
 * reschedules itself until the shown value reaches the target.
 */
using UnityEngine;

public class LabelCounter : MonoBehaviour {

    private const float DOWN_TIMER = 0.05f;
	
    public int coinToShow = 0;
    
    protected UILabel label;

    protected float coinCounter = 0;
    protected float actualCoins = 0;
    
    public void DownCounter()
    {
        if (label == null)
        {
            label = GetComponent<UILabel>();
        }
        
        bool invoke = true;
        
        // A counter at zero or below restarts from 1, so counting up from 0 first shows 1.
        if (this.coinCounter <= 0)
        {
            this.coinCounter = 1;
        }
        
        if (this.coinCounter < this.actualCoins)
        {
            // For example, moving from 1 toward 100 gives 1 + 49.5 + 1 = 51.5, then 76.75, then
            // 89.375, and so on. A step that overshoots is clamped to 100 and stops the chain.
            this.coinCounter = this.coinCounter + ((this.actualCoins - this.coinCounter) / 2) + 1;
			
            if (this.coinCounter > actualCoins)
			{
				this.coinCounter = actualCoins;
				invoke = false;
			}
        }
        else if (this.coinCounter > this.actualCoins)
        {
            this.coinCounter = this.coinCounter - ((this.coinCounter - this.actualCoins) / 2) - 1;
			
            if (this.coinCounter < actualCoins)
			{
				this.coinCounter = actualCoins;
				invoke = false;
			}
        }
        else
        {
            invoke = false;
        }
		
		// Nothing is rescheduled while the label is missing or disabled; the next SetActualCoins
		// starts the chain again.
		if (label != null && label.enabled == true)
		{
	        label.text = ((int) this.coinCounter) + "";
	        if(invoke)
	        {
	            Invoke("DownCounter", DOWN_TIMER);
	        }
		}
    }
    
    public void SetActualCoins(float actualCoins)
    {
        this.actualCoins = actualCoins;
        if(actualCoins != coinCounter)
        {
            Invoke("DownCounter", DOWN_TIMER);
        }
    }
}
