/*
 * Each ShowEffect call restarts the animation with the next step of a three-step cycle: coinpick1,
 * then coinpick2 twice, then back to coinpick1.
 */
using UnityEngine;

public class CoinPickUpEffect : MonoBehaviour
{
	private Animation myAnimation;
	private byte animToPlay = 1;

	void Start ()
	{
		myAnimation = animation;
	}
	
	public void ShowEffect ()
	{
		myAnimation.Stop ();
		
		switch (animToPlay) {
			case 1:
				myAnimation.Play ("coinpick1");
				break;
			case 2:
				myAnimation.Play ("coinpick2");
				break;
			case 3:
				myAnimation.Play ("coinpick2");
				break;
		}
		
		animToPlay ++;
		
		if (animToPlay == 4) {
			animToPlay = 1;
		}
	}
}
