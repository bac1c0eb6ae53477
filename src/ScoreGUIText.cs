/*
 * Shows forrest's forward z distance as a five-digit, zero-padded score on the attached GUIText.
 */
using UnityEngine;
[RequireComponent(typeof(GUIText))]
public class ScoreGUIText : MonoBehaviour
{
    public Transform forrest;
    
    private GUIText myGUIText;
    private int metres;
    private string score;

    void Start()
    {
        if (guiText != null)
        {
            myGUIText = guiText;
        }
        else
        {
            Debug.LogError("ScoreGUIText needs a GUIText component!");
            enabled = false;
            return;
        }
        // Without a GUIText or forrest the script disables itself, so UpdateScore is never
        // scheduled.
        if (forrest == null)
        {
            Debug.LogError("Forrest no ha sido asignado en ScoreHUD script.");
            enabled = false;
            return;
        }

        // Polls ten times a second instead of every frame.
        InvokeRepeating("UpdateScore", 0.1f, 0.1f);
    }

    void UpdateScore()
    {
        //si se mueve hacia adelante
        if (forrest.position.z >= 0)
        {
            //si esta apagado lo encendemos de nuevo
            if (!myGUIText.enabled)
                myGUIText.enabled = true;
            //aumentamos la puntación y lo convertimos en un entero para el texto
            metres = Mathf.FloorToInt(forrest.position.z);
            
            // Pads to five digits: 42 becomes "00042", 1234 becomes "01234". From 10000 up the
            // number is shown unpadded, so 123456 shows all six digits.
            if (metres < 10)
                score = "0000" + metres.ToString();
            else if (metres >= 10 && metres < 100)
                score = "000" + metres.ToString();
            else if (metres >= 100 && metres < 1000)
                score = "00" + metres.ToString();
            else if (metres >= 1000 && metres < 10000)
                score = "0" + metres.ToString();
            else
                score = metres.ToString();
            
            //lo convertimos en string
            myGUIText.text = score;
        }
    }
}
