/*
 * On enable, turns off the smooth camera script and parks the main camera at z -1000, away from
 * the scene.
 */
using UnityEngine;

public class MoveCameraOutside : MonoBehaviour
{
    void OnEnable()
    {
        SceneAssembler.GetInstance().GetSmoothCameraScript().enabled = false;
        Camera.main.transform.position = new Vector3(0, 0, -1000);
    }
}
