/*
 * Fills this object's UISprite a little each frame until it is full, then loads scene 2 unless map
 * mode is on.
 */
using UnityEngine;
using System.Collections;

public class CortinillaEndTutorial : MonoBehaviour
{
    private UISprite mySprite = null;

    public void StartFadeOut()
    {
        mySprite = this.GetComponent<UISprite>();
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeOut()
    {
        do
        {
            // Adding 0.02 per frame fills an empty sprite in 50 frames; Clamp01 makes the last
            // step land on exactly 1, so the equality test ends the loop.
            mySprite.fillAmount = Mathf.Clamp01(mySprite.fillAmount + 0.02f);

            if (mySprite.fillAmount == 1)
            {
                break;
            }

            yield return null;
        } while (true);

        if (MapLevelManager.Instance.modeMap == false)
        {
            Application.LoadLevel(2);
        }

    }
}
