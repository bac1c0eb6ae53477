using UnityEngine;

/// <summary>
/// Keeps no state; SetIsSigned receives the flag and stores nothing.
/// </summary>
public class GPGSManager : MonoBehaviour
{
	// Nothing in the game reads the sign-in state back from here.
	public void SetIsSigned(bool signed)
	{
	}
}
