/*
 * Shows the current daily challenge word price on the game-over screen for three seconds, then
 * asks SFGameOverCompleteInfoManager for the next interface. A static flag shared by all instances
 * makes OnEnable fill the view once until Continue clears it.
 */
using UnityEngine;

public class FillUIGameOverInfoDailyChallengeComplete : MonoBehaviour
{
    static bool onEnableCalled = false;
    void OnEnable()
    {
        if (!onEnableCalled)
        {
            onEnableCalled = true;
            InitGUI();
        }
    }
   
    public void InitGUI()
    {
        UILabel lblPrice = ObjectFinder.Find <UILabel>(gameObject, "LabelPrice");
        UISprite lblPriceBg = ObjectFinder.Find<UISprite>(gameObject, "ButtonPrice");

        float price = NewDailyChallengeManager.Instance.GetActualWordPrice()[0];

        // A zero or negative price hides the label, its background sprite and the label's parent;
        // a price of 5 is shown as "5".
        if (price <= 0)
        {
            lblPrice.gameObject.SetActive(false);
            lblPriceBg.gameObject.SetActive(false);

            lblPrice.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            lblPrice.transform.parent.gameObject.SetActive(true);
            lblPrice.gameObject.SetActive(true);
            lblPrice.text = price.ToString();
            lblPriceBg.gameObject.SetActive(true);
        }

        Invoke("Continue", 3.0f);
    }

    public void Continue()
    {
        onEnableCalled = false;
        SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
    }
}
