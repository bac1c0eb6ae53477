using UnityEngine;

public class GPGSManager : MonoBehaviour
{
	public bool isSigned;

	public void SetIsSigned(bool signed)
	{
		isSigned = signed;
	}
}
