/*
 * Singleton that computes each frame's shared rotation angle, rotatingSpeed × deltaTime, only
 * while coinsInScreen is positive. For example, 128 at 60 fps gives about 2.13 degrees.
 */
using System;
using UnityEngine;

public class RotatingCalculation : MonoBehaviour
{
	public static RotatingCalculation instance;
	[NonSerialized]
	public float result;
	[NonSerialized]
	public int coinsInScreen;
	public float rotatingSpeed = 128f;
	
	void Reset ()
	{
		rotatingSpeed = 128f;
	}

	void Awake ()
	{
		instance = this;
	}

	void Update ()
	{
		if (coinsInScreen > 0) {
			result = rotatingSpeed * Time.deltaTime;
		}
	}
}
