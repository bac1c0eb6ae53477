/*
 * Saves score and coins, then restarts the level. It resets at once when in play mode or with map
 * mode off. Otherwise it shows the loading screen, stores the map pedestal's progress and resets
 * after a delay.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour
{
    public bool startPlay;
    public bool moveCameraOutside;

    public void RestartLevel()
    {
        SceneAssembler.GetInstance().GetScoreScript().SaveScoreAndCollectedCoins();
        
        // The reset is immediate if startPlay is set, if no GameConfig is loaded, or if map mode
        // is not activated in it.
        if (startPlay || ConfigManager.GetInstance().GameConfig == null
            || (ConfigManager.GetInstance().GameConfig != null && !ConfigManager.GetInstance().GameConfig.ModeMapActivated))
        {
            PlayerSaveGame.GetInstance().SetStartPlay(startPlay);
            if (moveCameraOutside)
            {
                SceneAssembler.GetInstance().GetSmoothCameraScript().enabled = false;
                // With the smooth camera disabled, placing the main camera at z -1000 keeps it
                // from following the player during the reset.
                Camera.main.transform.position = new Vector3(0f, 0f, -1000f);
            }

            SceneAssembler.GetInstance().ResetScene();
        }
        else
        {
            GUIManager.GetInstance().ShowLoadingLevel();
            if (MapLevelManager.Instance.modeMap)
            {
                //Guardo en el core del juego la posición actual del jugador en el mapa (pedestal)
                PedestalBridge pedestalAux = MapLevelManager.Instance.pedestal;
                // The target counter is turned into a feather count by the pedestal, and both are
                // stored before the pedestal is added to the save.
                float quantity = MapLevelManager.Instance.targetCounter;
                int feathers = pedestalAux.GetFeathersByScore(quantity);
                pedestalAux.SetMaxFeathersCollected(feathers);
                pedestalAux.SetMaxQuantityCollected(quantity);
                PlayerSaveGame.GetInstance().AddPedestal(pedestalAux);
            }

            // The half-second delay lets the loading screen show before ResetScene runs.
            Invoke("RestartInvoke", 0.5f);
        }
    }

    private void RestartInvoke()
    {
        SceneAssembler.GetInstance().ResetScene();
    }
}
