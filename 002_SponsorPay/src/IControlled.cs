using UnityEngine;

/// <summary>
/// A body moved by a control: it moves, reports its position and whether it stands on the floor.
/// </summary>
public interface IControlled
{
	Vector3 Move (Vector3 velocity);

	Vector3 GetPosition ();

	bool IsOnTheFloor ();
}
