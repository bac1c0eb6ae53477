/*
 * Adds nothing to ConcreteMoveControl beyond empty Start and Update methods.
 */
using UnityEngine;

public class PhysicControl : ConcreteMoveControl {

	void Start () {}
	void Update () {}
}
