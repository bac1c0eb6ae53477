using UnityEngine;

/// <summary>
/// Good fro a Frapper car, Python snake, or any simple obstacle. It is  asumed that they have a centered collider.
/// Be careful to have all colliders trigered.
/// </summary>
public class FacebookGuyCollisionFilter : MonoBehaviour
{
	/// <summary>
	/// Collision kinds chosen in BasicDetection; only the value matters, as a switch key.
	/// </summary>
	private const byte COLLISSION_CENTER		= 0;
	private const byte COLLISSION_LEFTSIDE		= 1;
	private const byte COLLISSION_RIGHTSIDE		= 2;
	private const byte COLLISSION_TOPSIDE		= 3;
	private const byte COLLISSION_DOWNSIDE		= 4;
	
	/// <summary>
	/// Recomputed on every side hit, as the obstacle's min/max x pulled in by 20% of its
	/// half-width.
	/// </summary>
	private float leftBand;
	private float rightBand;
	private float boundXLeftWidth;
	private float boundXRightWidth;
	
	private Collider lastCollisionCollider;
	private float lastCollisionTime;
	
	private Transform myTransform;

	protected FacebookGuyControl facebookGuyControl;

	int fails = 0;

	int maxFails = 3;

	/// <summary>
	/// The runner script is fetched once here; every handler checks or uses it, so hits before
	/// Start are ignored.
	/// </summary>
	void Start() {
		facebookGuyControl = SceneAssembler.GetInstance().GetFacebookGuyControlScript();	
	}

	//Para los personajes puede funcionar el OnCollision, no con el forrest, que puede atravesar las cosas y hay que validar.
	private void OnControllerColliderHit (ControllerColliderHit _collider) {

		if (facebookGuyControl != null) {
						
			if (facebookGuyControl.isAlive) {

				int colliderLayer = _collider.gameObject.layer;
				
				// Landing on road ends a fall; road hits never reach the side and centre tests.
				if (colliderLayer == SceneAssembler.GetInstance ().roadLayerIndex) {
					if(facebookGuyControl.isFalling){
						facebookGuyControl.StopJumping();
					}
					
				} else if (colliderLayer == SceneAssembler.GetInstance ().obstacleLayerIndex
				           || colliderLayer == (gameObject.layer)) {//Otros personajes son layer obstaculo tambien	
					BasicDetection(_collider);	
					if(colliderLayer == (gameObject.layer)){//Otros personajes son layer obstaculo tambien
						// Another runner on the same layer is hidden after it has been handled, so
						// it can't be hit again.
						_collider.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	#region Collision Filters

	/// <summary>
	/// Sorts a hit into centre, side or top/down by its rounded normal, then picks the reaction.
	/// </summary>
	protected void BasicDetection (ControllerColliderHit _controllerColliderHit) {

		Collider _collider = _controllerColliderHit.collider;

		//Para evitar multiefectos en el mismo frame
		if (_collider == lastCollisionCollider && Time.time - lastCollisionTime < .4f) {
			return;
		}

		lastCollisionTime = Time.time;
		lastCollisionCollider = _collider;

		// Rounding snaps the normal to whole axes; a 45° slope rounds y to 1 (0.707 becomes 1) and
		// counts as from below.
		Vector3 rNormal = RoundVector3(_controllerColliderHit.normal);
		byte colType = COLLISSION_TOPSIDE;
	
		// A flat normal means a side or front hit; any y other than 0 or 1 stays TOPSIDE.
		if (rNormal.y == 0) {
			//And it comes from a side...

			//			            tE +-----------------+
			//                       /|                 |
			//  normal: (-1,0,0)  tW/ |  normal: (0,0,1)|
			//      ---|          /  |        ---      |
			//       --| hit . . *   | top    normal   +-->
			//      ---|          \  |        ---      |
			//	    down           \ |                 |
			//                      tS+-----------------+
			//                          tN   normal

			//The if LeftSide (according to velocity != .zero) / rightSide need to check the last velocity;
			//However, according to client ideas, if it is not pointing to the
			//player as an incoming truck, it is assumed that it comes from behind
			//and he needs to change a track.
			
			//Collision normal are: (0,0,1), (0,0,-1), (-1,0,0), (1,0,0)
			Bounds bounds = _collider.bounds;
			
			//Vamos a calcular el punto intermedio entre el minimo y el máximo
			//Se compara por la x por que el vector normal debería indicar que
			//seguro viene de un lado del track o del otro.

			float boundWidth = bounds.extents.x;

			//Area de frenado para poder quitarse del track
			boundXLeftWidth = (boundWidth * 0.20f);
			boundXRightWidth = (boundWidth * 0.20f);

			leftBand = bounds.min.x + boundXLeftWidth;
			rightBand = bounds.max.x - boundXRightWidth;
			
			Vector3 collisionPoint = _controllerColliderHit.point;
			float actualX = collisionPoint.x;
			
			//Estoy entrando por derecha
			if (actualX <= leftBand) {

				colType = COLLISSION_RIGHTSIDE;

			}
			//Estoy entrando por la izquierda
			else if (actualX >= rightBand) {
				colType = COLLISSION_LEFTSIDE;
			}
			//Choco de frente
			else {
				colType = COLLISSION_CENTER;
			}
		} else if (rNormal.y == 1) {
			colType = COLLISSION_DOWNSIDE;
		}

		switch (colType) {
			case COLLISSION_CENTER:
				string _targetTag = _collider.gameObject.tag;
				DoCenterAction (_collider, _targetTag);
				break;
			case COLLISSION_LEFTSIDE:
				DoSideAction (_collider);
				break;
			case COLLISSION_RIGHTSIDE:
				DoSideAction (_collider);
				break;
			case COLLISSION_TOPSIDE:
			case COLLISSION_DOWNSIDE:
				if (facebookGuyControl.isJumping || facebookGuyControl.isFalling) {
					facebookGuyControl.StopJumping ();
				}
				break;
		}
	}

	/// <summary>
	/// Picks slide, jump or lane change for a head-on hit; it only acts when not already changing
	/// track.
	/// </summary>
	protected virtual void DoCenterAction (Collider collisionCollider, string objectTag) {
		if (!facebookGuyControl.isChangingTrack) {
			// A hit taken while changing track adds to fails; a clean centre hit clears the count,
			// so only more than maxFails hits in a row kill.
			fails = 0;
			float distance = 4f;

			int layer_mask = 1 << (LayerMask.NameToLayer("Obstacles"));

			Vector3 upVec = new Vector3(transform.position.x,transform.position.y+1,transform.position.z);
			Vector3 forward2VecR = new Vector3(2,0,2);
			Vector3 forward2VecL = new Vector3(-2,0,2);

			RaycastHit leftHit = new RaycastHit();

			RaycastHit rightHit = new RaycastHit();

			// Diagonal rays of length 4 from 1 unit up look for obstacles in the neighbouring
			// lanes ahead.
			bool canGoLeft = !Physics.Raycast(upVec, forward2VecL, out leftHit, distance, layer_mask);
			bool canGoRight = !Physics.Raycast(upVec, forward2VecR, out rightHit, distance, layer_mask);

			bool isFreeLeft = !Physics.Raycast(upVec, forward2VecL, distance, layer_mask);
			
			Debug.DrawRay(upVec, forward2VecR, Color.red);
			Debug.DrawRay(upVec, forward2VecL, Color.green);

			// Obstacle names containing "ChangeLeft" or "ChangeRight" force the escape side and
			// override the rays.
			if(collisionCollider.gameObject.name.Contains("ChangeLeft")){
				canGoLeft = true;
				canGoRight = false;
			}else{
				if (collisionCollider.gameObject.name.Contains("ChangeRight")){
					canGoLeft = false;
					canGoRight = true;
				}else{
					if(rightHit.transform!=null){
						canGoRight = rightHit.transform.gameObject.tag.Equals("Coin");
					}
					if(leftHit.transform!=null){
						canGoLeft = leftHit.transform.gameObject.tag.Equals("Coin");
					}
				}
			}

			ForrestSetFilter _filter = GetFilter(collisionCollider.gameObject,true);
			
			if(_filter != null){
				// Slide wins over jump when the filter allows both.
				bool forrestDown = (_filter.passDown > 0);
				bool forrestUp = (_filter.passUp > 0);	

				if(forrestDown){
					Slide();
				}else if(forrestUp){
					Jump();
				}else{
					ChangeLane(canGoLeft,canGoRight);
				}
			}else{
				ChangeLane(canGoLeft,canGoRight);
			}

		} else {
			fails++;
			if(fails > maxFails){
				facebookGuyControl.Die ();
			}
		}
	}

	/// <summary>
	/// Tries each filter type in turn; with follow set it looks one parent up, and no further,
	/// because that call passes false.
	/// </summary>
	ForrestSetFilter GetFilter(GameObject gObject,bool follow){
		ForrestSetFilter filter = null;

		if(gObject != null){
			filter = gObject.GetComponent<ForrestSetFilter>();

			if(filter == null){
				filter = gObject.GetComponent<ForrestSetFilterMove>();
				if(filter == null){
					filter = gObject.GetComponent<ForrestSetFilterMoveAnimatedCar>();
					if(filter == null){
						filter = gObject.GetComponent<ForrestSetFilterMoveVehicle>();
						if(filter == null){
							filter = gObject.GetComponent<ForrestSetFilterMoveBus>();
							if(filter == null){
								filter = gObject.GetComponent<ForrestSetFilterMoveJugheadReadyToCharge>();
								if(filter == null){
									filter = gObject.GetComponent<ForrestSetFilterMoveReferee>();
									if(filter == null){

										//Can check in the parent. Clidren can provoke collision... In this case ForrestSetFilterMoveVehicle and collider are in separate
										//GameObjects.

										if(follow && gObject.transform.parent != null){//Un Nivel arriba
											filter = GetFilter(gObject.transform.parent.gameObject,false);
										}

									}
								}
							}
						}
					}
				}
			}
		}

		return filter;
	}
//Jumping events
	private void Jump(){
		facebookGuyControl.StartJump();
	}
	private void Slide(){
		facebookGuyControl.StartSlide();
	}
//Change Lane event
	private void ChangeLane(bool canGoLeft , bool canGoRight ){
			//Si tengo que cambiar, default mover afuera.
			int actualLane = facebookGuyControl.actualLane;
			// Lanes run 1 to 3; right is tried first, so from lane 2 with both sides free it goes
			// to 3.
			int maxMove = 3;

			int move = actualLane;
			if(actualLane < maxMove && canGoRight){
				move = actualLane+1;
			}else if(actualLane > 1 && canGoLeft ){
				move = actualLane-1;
			}else{
				// With no free lane the runner dies.
				move = -1;
			}

			if(move >= 0){
				facebookGuyControl.StartLaneChange(move);
			}else{
				facebookGuyControl.Die();
			}
	}

	protected virtual void DoSideAction(Collider collisionCollider) {
		facebookGuyControl.ReturnToPreviousTrack();
	}

	
	/// <summary>
	/// Rounds each axis to the nearest whole number so normals can be compared exactly.
	/// </summary>
	private Vector3 RoundVector3 (Vector3 convertThis) {
		
		return new Vector3 ( Mathf.Round (convertThis.x), Mathf.Round (convertThis.y), Mathf.Round (convertThis.z));
	}
	#endregion
}
