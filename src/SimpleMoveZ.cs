/*
 * Moves the object each frame along its own negative Z axis at speed units per second, scaled by
 * deltaTime.
 */
using UnityEngine;

/// <summary>
/// Simple move Z.
/// </summary>
public class SimpleMoveZ : MonoBehaviour 
{
	public float speed = 4;

	private Transform myTransform;
	
	private void Reset() 
	{
		speed = 4f;
	}

	private void Start() 
	{
		myTransform = transform;
	}

	private void Update () 
	{
		//Avoid backward..
		myTransform.Translate(myTransform.TransformDirection(Vector3.forward * speed * Time.deltaTime * -1), Space.World);
	}
}
