using UnityEngine;

/// <summary>
/// Placeholder behaviour; its empty Start and Update add no work.
/// </summary>
public class AsignStretchToParent : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
