/*
 * Wraps a CharacterController: Move applies a displacement and records whether that move touched
 * something below, which IsOnTheFloor reports until the next Move.
 */
using UnityEngine;

public class CharacterControllerControlled : MonoBehaviour, IControlled {

	public CharacterController characterController;

	bool isOnTheFloor;

	public void MoveTo(Vector3 position){
		
	}

	public Vector3 Move(Vector3 velocity){
		CollisionFlags flags = characterController.Move(velocity);

		isOnTheFloor = (flags & CollisionFlags.CollidedBelow) != 0;

		return GetPosition();
	}

	public Vector3 GetPosition()
	{
		return characterController.transform.position;
	}

	public bool IsOnTheFloor()
	{
		return isOnTheFloor;
	}
}
