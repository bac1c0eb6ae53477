using UnityEngine;

/// <summary>
/// The runner's control as the generators and the level speed see it.
/// </summary>
public interface IPlayerControl
{
	float GetVz ();

	void SetFutureVz (float futureVz);

	Transform GetTransform ();
}
