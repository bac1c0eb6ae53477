/*
 * Turns a set of football props and a camera-control object on in the football scenery; in any
 * other scenery the camera object is destroyed and the curve manager's Bend is called.
 */
using UnityEngine;

public class LoadSceneryAtrezzo : MonoBehaviour 
{
	public GameObject[] footballAtrezzo;
	public GameObject cameraControlForFootball;

    /// <summary>
    /// Guards both methods: LoadAtrezzo acts only while false and UnloadAtrezzo only while true, so
    /// repeated calls do nothing.
    /// </summary>
    private bool loaded = false;


	private void Start () {
		// Only the football scenery keeps the football props and camera control; other sceneries destroy the
		// camera object and bend the curve.
		if(ForrestSceneryManager.GetInstance().GetActualScenery(false) == ForrestSceneryManager.SCENERY_FOOTBALL) {
			LoadAtrezzo();
			cameraControlForFootball.SetActive(true);

        }else{
            Destroy(cameraControlForFootball);

            CurveEffectManager.GetInstance().Bend(null, null, true);
		}
	}

    public void LoadAtrezzo() {
        if (!loaded) {
            // An empty array just flips the flag.
            if (footballAtrezzo.Length > 0) {
                for (int i = 0; i < footballAtrezzo.Length; i++) {

                    footballAtrezzo[i].SetActive(true);
                }
            }
            loaded = true;
        }
    }

    public void UnloadAtrezzo() {
        if (loaded) {
            if (footballAtrezzo.Length > 0) {
                for (int i = 0; i < footballAtrezzo.Length; i++) {
                    footballAtrezzo[i].SetActive(false);
                }
            }
            loaded = false;
        }
    }
}
