/*
 * Exposes three public Transform references: hat, right hand and root.
 */
using UnityEngine;

public class AnchoragesManager : MonoBehaviour
{

	public Transform hat;

	public Transform rightHand;

	public Transform root;
	
}
