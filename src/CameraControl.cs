/*
 * Trigger component that, when something enters its collider, moves the camera through the shared
 * SmoothCamera and bends the curve effect according to its inspector settings. The hangGlider
 * setting filters triggers by whether the forest-control script currently reports hang-gliding.
 * Every path through a trigger schedules EnableCollider one second later.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public enum HangGliderBehaviour
    {
        IgnoreHangGlider, //Trigger is only for camera or curve effects
        OnlyAffectHangGlider, //Trigger has effects only applied when the player is using hang glider
        AffectHGliderAndForrest //Trigger behaviour depends on if the player is using or not hang glider
    }

    public enum MoveCameraActions
    {
        DoNothing,
        ToHeightAndDistance,
        ToDefaultPosition,
		ToANewSavedPosition,
		ToSavedPosition
    }

    public enum CurveActions
    {
        DoNothing,
        ToXYAndZ,
        ToDefault
    }

    public HangGliderBehaviour hangGlider;
    public MoveCameraActions moveCamera;
    public float height; //Z axis in 2D
    public float distance; //Correspondant to X axis
    public bool behindForrest;
    public CurveActions curve;
    public float x;
    public float y;
    public float z = 60.0f;
    private static SmoothCamera smoothCameraScript;


	void Reset()
	{
		moveCamera = MoveCameraActions.DoNothing;
		height = 0.0f; //Z axis in 2D
		distance = 0.0f; //Correspondant to X axis
		curve = CurveActions.DoNothing;
		x = 0.0f;
		y = 0.0f;
		z = 60.0f;
	}

    void Start()
    {
        // For the two actions that take a height and distance, a target of zero height and zero
        // distance is rejected at start, and the action becomes DoNothing with a warning.
        if ((this.moveCamera == MoveCameraActions.ToHeightAndDistance && this.height == 0 && this.distance == 0) 
		    ||(this.moveCamera == MoveCameraActions.ToANewSavedPosition && this.height == 0 && this.distance == 0)) {
			this.moveCamera = MoveCameraActions.DoNothing;
            Debug.LogWarning(this.name+"-> CameraControl component: it can't move to zero height and distance.");
        }
    }

    void OnTriggerEnter()
    {
        // IgnoreHangGlider skips the trigger while hang-gliding and OnlyAffectHangGlider skips it
        // otherwise. AffectHGliderAndForrest falls through and always applies.
        if (this.hangGlider == HangGliderBehaviour.IgnoreHangGlider)
        {
            if (SceneAssembler.GetInstance().GetForrestControlScript().hangGlider)
            {
                Invoke("EnableCollider", 1.0f);
                return;
            }
        }
        else if (this.hangGlider == HangGliderBehaviour.OnlyAffectHangGlider)
        {
            if (!SceneAssembler.GetInstance().GetForrestControlScript().hangGlider)
            {
                Invoke("EnableCollider", 1.0f);
                return;
            }
        }

        // The SmoothCamera reference is static, so it is fetched on the first trigger that moves
        // the camera and is then shared by every CameraControl instance.
        if (this.moveCamera != MoveCameraActions.DoNothing && smoothCameraScript == null)
        {
            smoothCameraScript = SceneAssembler.GetInstance().GetSmoothCameraScript();
        }

        switch (this.moveCamera)
        {
            case MoveCameraActions.ToHeightAndDistance:
                smoothCameraScript.SetCameraPosition(this.height, this.distance, this.behindForrest);
                break;
		    case MoveCameraActions.ToDefaultPosition:
                smoothCameraScript.RestoreDefaultCameraPosition(true);
                break;
			case MoveCameraActions.ToANewSavedPosition:
				smoothCameraScript.SetAndSaveCameraPosition(this.height, this.distance, this.behindForrest);
				break;
			case MoveCameraActions.ToSavedPosition:
				smoothCameraScript.RestoreSavedCameraPosition();
				break;
        }

        switch (this.curve)
        {
            case CurveActions.ToXYAndZ:
                // ToXYAndZ and ToDefault pass the same x, y and z values; only the last flag
                // differs, and it is true for ToDefault.
                CurveEffectManager.GetInstance().Bend(new Vector2(this.x, this.y), this.z, false);
                break;
            case CurveActions.ToDefault:
                CurveEffectManager.GetInstance().Bend(new Vector2(this.x, this.y), this.z, true);
                break;
        }       

        Invoke("EnableCollider", 1.0f);
    }

    void EnableCollider()
    {
        collider.enabled = true;
    }

}
