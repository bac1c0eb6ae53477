using UnityEngine;

public class GPGSManager : MonoBehaviour
{
	
}
