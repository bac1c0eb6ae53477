/*
 * Four seconds after the object becomes visible, plays the stadium animation and removes this
 * component.
 */
using UnityEngine;

public class PlayStadiumAnim : MonoBehaviour 
{
    public Animation stadiumAnimation;

    void Play ()
	{
        stadiumAnimation.Play();
        Destroy(this);
    }
	
	void OnBecameVisible ()
	{
        Invoke("Play", 4f);
	}
}
