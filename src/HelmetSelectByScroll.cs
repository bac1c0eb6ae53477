/*
 * Treats this item as selected while its x scale lies between minScaleToSelect and
 * maxScaleToSelect. On entering that range, it passes its purchasable to the parent
 * StoreHelmetsUpdateGUI and updates the parent scroll views.
 */
using UnityEngine;

public class HelmetSelectByScroll : MonoBehaviour {

    public float minScaleToSelect = .9f;
    public float maxScaleToSelect = 1f;

    private WidgetWrapperPurchasable wrapperIPurchasable;
    private bool selected;
	
	public void Update ()
    {
        float actualScale = transform.localScale[0];
        // The flag fires the selection once on entry, not every frame: with the defaults, scales
        // of 0.85, 0.92 and 0.97 call SelectAction only at 0.92.
        if (!selected)
        {
            if (actualScale >= minScaleToSelect && actualScale <= maxScaleToSelect)
            {
                selected = true;

                SelectData(selected);
                SelectAction();
            }
        }
        else if (selected)
        {
            if (actualScale < minScaleToSelect || actualScale > maxScaleToSelect)
            {
                selected = false;
                SelectData(selected);
            }
        }	
	}

    public void SelectAction()
    {
        // Both parent scripts must exist above this object, or these calls throw.
        StoreHelmetsUpdateGUI script = NGUITools.FindInParents<StoreHelmetsUpdateGUI>(gameObject);
        script.UpdateGUI(GetIPurchasable());

        ShowListByCompositionIPurchasable scrollScript = NGUITools.FindInParents<ShowListByCompositionIPurchasable>(gameObject);
        scrollScript.UpdateScrollViews();
    }

    public void SelectData(bool select)
    {
    }

    /// <summary>
    /// The wrapper is looked up on first use and cached.
    /// </summary>
    public IPurchasableSimple GetIPurchasable()
    {
        if (wrapperIPurchasable == null)
        {
            wrapperIPurchasable = GetComponent<WidgetWrapperPurchasable>();
        }
        return (IPurchasableSimple)wrapperIPurchasable.GetData();
    }
}
