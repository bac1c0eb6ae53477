using UnityEngine;

/// <summary>
/// Chases the character's position plus offset. Each axis has its own speed, which grows with the
/// distance instead of snapping.
/// </summary>
public class CameraFollowForrestPlayable : MonoBehaviour {
	
	public ConcreteMoveControl concreteMoveControl;
	
	private Transform concreteMoveControlTransform;

	public float offsetX = 0;
	public float offsetY = 1.8f;
	public float offsetZ = -3f;
	private Vector3 speed = Vector3.zero;
	private Vector3 acceleration = new Vector3(0.01f,0.01f,0.01f);
	private Vector3 accelerationBack = new Vector3(0.015f,0.015f,0.015f);
	private Vector3 distanceMin = new Vector3(1f,1f,1f);
	public Vector3 maxVelocity = new Vector3(3f,3f, 15);
	
	
	
	private Vector3 newPosition;
	
	void Start() {
		concreteMoveControlTransform = concreteMoveControl.transform;
		
		//Modificamos la velocidad inical
		speed.z = concreteMoveControl.GetVz();
		
		// Starts exactly on the target point, so every gap begins at zero.
		transform.position = GetCharacterPositionWithOffset();
	}

	void Update () {	
		
		Vector3 posCharacter = GetCharacterPositionWithOffset();
		Vector3 posCamera = transform.position;
		// The absolute gap on each axis scales the change in speed: a larger gap gives a faster
		// catch-up.
		Vector3 dif = new Vector3(Mathf.Abs(posCharacter.x - posCamera.x),Mathf.Abs(posCharacter.y - posCamera.y),Mathf.Abs(posCharacter.z - posCamera.z));
		
        if (posCharacter.x > transform.position.x)
        { //El goal esta a la derecha
			
			// Within 1 unit the axis stops, a dead zone that avoids jitter.
			if(dif.x < distanceMin.x){//Esta en el mismo sitio
				speed.x = 0;
			}else if(speed.x < maxVelocity.x){
				// A 5-unit gap adds 0.05 per frame. Speed can pass maxVelocity by one step before
				// the next frame clamps it.
				speed.x += acceleration.x * dif.x;
			}else{//Limitamos la velocidad máxima
				speed.x = maxVelocity.x;
			}
			
		} else if (posCharacter.x < transform.position.x) {
			if(dif.x < distanceMin.x){//Esta en el mismo sitio
				speed.x = 0;
			}else if(speed.x > -maxVelocity.x){
				// Moving back uses the 0.015 factor, so it reacts faster than moving forward.
				speed.x -= accelerationBack.x * dif.x;
			}else{//Limitamos la velocidad máxima
				speed.x = -maxVelocity.x;
			}
        }
		
		
		if (posCharacter.y > transform.position.y) {
			if(dif.y < distanceMin.y){//Esta en el mismo sitio
				speed.y = 0;
			}else if(speed.y < maxVelocity.y){
				speed.y += acceleration.y * dif.y;
			}else{//Limitamos la velocidad máxima
				speed.y = maxVelocity.y;
			}
			
		} else if (posCharacter.y < transform.position.y) {
			if(dif.y < distanceMin.y){//Esta en el mismo sitio
				speed.y = 0;
			}else if(speed.y > -maxVelocity.y){
				speed.y -= accelerationBack.y * dif.y;
			}else{//Limitamos la velocidad máxima
				speed.y = -maxVelocity.y;
			}

		}
		
		
		if (posCharacter.z > transform.position.z) {
			if(dif.z < distanceMin.z){//Esta en el mismo sitio
				// Inside the Z dead zone the camera matches the character's forward speed instead
				// of stopping, so it keeps pace.
				speed.z = concreteMoveControl.GetVz();
			}else if(speed.z < maxVelocity.z){
				speed.z += acceleration.z * dif.z;
			}else{//Limitamos la velocidad máxima
				speed.z = maxVelocity.z;
			}
			
		} else if (posCharacter.z < transform.position.z) {
			// When the camera is ahead on Z there is no dead zone; it always brakes.
			if(speed.z > -maxVelocity.z){
				speed.z -= accelerationBack.z * dif.z;
			}else{//Limitamos la velocidad máxima
				speed.z = -maxVelocity.z;
			}
		}
        
        // Speeds are in units per second, scaled by deltaTime.
        transform.Translate(speed * Time.deltaTime, Space.World);
	}
	
	public Vector3 GetCharacterPositionWithOffset()	{
		Vector3 newPos2 = concreteMoveControlTransform.position;
		
		newPos2.x += this.offsetX;
		newPos2.y += this.offsetY;
		newPos2.z += this.offsetZ;
		
		return newPos2;
	}
}
