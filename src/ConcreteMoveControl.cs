/*
 * Turns ConcreteControl's lane and jump flags into a velocity each frame and moves a
 * CharacterControllerControlled by it: lane changes set x, jumps take y from a JumpManager, down
 * states add extra fall speed, and vZ drives z.
 */
using UnityEngine;

public class ConcreteMoveControl : ConcreteControl
{
		public CharacterControllerControlled gameObjectControlled;

		public float vX;
		public float vY = 1.0f;
		public float vZ;

		public float accelerationFastMove = -0.1f;

		public float maxHeightDifference = 3.0f; 

		public float gravity = -0.9f;

		public float lineWidth = 1.0f;

		Vector3 actualVelocityVector = Vector3.zero;

		JumpManager jumpManager;

		public void Update ()
		{
				// Floor state comes from the previous frame's Move and is read before OnUpdate so
				// touch checks and actions see it.
				isOnTheFloor = gameObjectControlled.IsOnTheFloor ();
				OnUpdate ();
		}

		public override  bool InitRight ()
		{
				return base.InitRight ();
		}

		public override bool InitLeft ()
		{
		return base.InitLeft ();

		}



		public override bool InitUp ()
		{
		return base.InitUp ();
			
		}

		public override bool InitDown ()
		{
				return base.InitDown ();
		}

		public override bool InitTap ()
		{
				return base.InitTap ();
		}

		public override bool InitUnkown ()
		{
				return base.InitUnkown ();
		}

		public override void ExecuteActions ()
		{
				// The vector is rebuilt from zero each frame, so no component carries over between
				// frames.
				actualVelocityVector.x = 0;
				actualVelocityVector.y = 0;
				actualVelocityVector.z = 0;

				if (isChangingLine) {
						if (previousLine < actualLine) {
								UpdateActionRight ();
						} else {
				Debug.Log("Update action Left");
								UpdateActionLeft ();
						}
				}



				if (isJumping) {
						UpdateActionUp ();
				} else {
						UpdateActionGravity ();
				}

				if (isRolling || isFastFall || isDroping) {
						UpdateActionDown ();
				} 

				UpdateActionForward ();
		UpdateMove ();

		}

		public void UpdateActionRight ()
		{
				float vxMove = vX * Time.deltaTime;

				// The lane change ends when one more step would pass the target centre; that frame
				// adds no x velocity and x is not snapped, e.g. x 1.45 with a 0.1 step toward 1.5
				// stops at 1.45.
				if (gameObjectControlled.GetPosition ().x + vxMove > GetPositionLine (actualLine)) {
						isChangingLine = false;
				} else {
						actualVelocityVector.x = vX;
				}

		}

		public void UpdateActionLeft ()
		{
				actualVelocityVector.x = 0;

				float vxMove = vX * Time.deltaTime;

				// Ends once x minus one step is below the target lane centre.
				if (gameObjectControlled.GetPosition ().x - vxMove < GetPositionLine (actualLine)) {
						isChangingLine = false;
				} else {
						actualVelocityVector.x = -vX;
				}

		}

		public void UpdateActionUp ()
		{
				if (jumpManager == null) {
						jumpManager = new JumpManager (gravity, vY, maxHeightDifference);
				}

		Debug.Log("UpdateActionUp isOnTheFloor " + isOnTheFloor + ", jumpManager.IsPreparedForStart() " +jumpManager.IsPreparedForStart()  );

				// Ending only once the manager has started keeps the first grounded frame of a
				// jump from cancelling it; StopJump runs before GetVY, so GetVY then re-arms from
				// the current y.
				if (isOnTheFloor && jumpManager.IsPreparedForStart () == false) {
						isJumping = false;
						jumpManager.StopJump ();
				}

		actualVelocityVector.y += jumpManager.GetVY (gameObjectControlled.GetPosition ().y);
		}

		public void UpdateActionGravity ()
		{
		
		}

		public void UpdateActionDown ()
		{

				if (isOnTheFloor) {

				} else {
						// Added to a vector zeroed every frame, so this is a constant extra
						// downward speed, not an accumulating acceleration.
						actualVelocityVector.y += accelerationFastMove;

				}
		}

		public void UpdateActionTap ()
		{

		}

		public void UpdateActionForward ()
		{
				actualVelocityVector.z += vZ;
		}

		public void UpdateMove ()
		{
				gameObjectControlled.Move (actualVelocityVector * Time.deltaTime);
		}

		public override void SetFutureVz (float futureVz)
		{
				this.vZ = futureVz;
		}

		public override float GetVz ()
		{
				return vZ;
		}


		public float GetPositionLine (int line)
		{
				// Lane centre: with lineWidth 1, lanes 1, 2 and 3 sit at x 0.5, 1.5 and 2.5.
				return ((line - 1) * lineWidth) + (lineWidth / 2.0f);

		}




}
