/*
 * Button-facing component that forwards a scene change, with or without a reset, to the shared
 * scene-change manager, using the target scene and start-playing flag set in the inspector.
 */
using UnityEngine;

public class GoToScene : MonoBehaviour
{
    public bool setStartPlaying = false;
    public Constants.Scenes targetScene = Constants.Scenes.SCENE_GAME_PLAY;

    public void ChangeScene()
    {
        ChangeSceneManager.Instance.ChangeScene(targetScene, true, setStartPlaying);
    }
    
    public void ChangeSceneAndReset()
    {
        ChangeSceneManager.Instance.ChangeSceneAndReset(targetScene, true, setStartPlaying);
    }
}
