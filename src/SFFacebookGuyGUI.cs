/*
 * Feeds an Animator float named time with the seconds since Start and stops once it reaches
 * MAX_TIME, which is 30. Without an Animator, maxTime stays 0 and Update does nothing.
 */
using UnityEngine;

public class SFFacebookGuyGUI : MonoBehaviour 
{
	public const string MECANIM_PARAM_TIME = "time";
	public const float MAX_TIME = 30f;
	
	private Animator animator;
	private float time;
	private float maxTime;
	
	
	private void Awake ()
	{
		animator = GetComponent<Animator>();
		time = 0f;
		if (animator != null)
			maxTime = MAX_TIME;
	}
	
	private void Start ()
	{
		time = 0f;
		if (animator != null)
			maxTime = MAX_TIME;
	}
	
	private void Update ()
	{
		if (animator != null && time < maxTime)
		{
			time += Time.deltaTime;
			animator.SetFloat(MECANIM_PARAM_TIME, time);
		}
	}
	
}
