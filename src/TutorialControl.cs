/*
 * Ignores every touch, so its inherited queue stays empty and no player input reaches the lane or
 * jump logic.
 */
using UnityEngine;

public  class TutorialControl : ConcreteMoveControl
	,IPlayerControl {


		public override void Touch (TouchInput _touchInput)
		{

		}


}
