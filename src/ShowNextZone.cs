/*
 * Shows the first still-locked zone, in order of each zone's data subtype, in widgetContainer. The
 * widget shows the zone's locked background sprite, its localized name and its multiplier. If no
 * zone is locked, the list is empty, or map mode is on while showInMapMode is off, the container
 * is hidden and the no-zones container, if any, is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class ShowNextZone : InitWidgetWrapperIPurchasable
{

    /// <summary>
    /// Orders purchasables by the subtype of their saved or default item data.
    /// </summary>
    class MyOrderingClass : IComparer<IPurchasable>
    {
        public int Compare(IPurchasable x, IPurchasable y)
        {
            IDataSimple data1 = (IDataSimple)(GlobalItemManager.Instance.GetSavedOrDefaultData(x.GetFK()));
            IDataSimple data2 = (IDataSimple)(GlobalItemManager.Instance.GetSavedOrDefaultData(y.GetFK()));

            return data1.GetDataSubtype().CompareTo(data2.GetDataSubtype());
        }

    }

    public GameObject widgetContainer;
    public GameObject widgetContainerNoZones;
    public DataWrapperZones wrapper;
    public bool showInMapMode = true;
    void OnEnable()
    {
        RefreshWidget();
    }


    public void RefreshWidget()
    {
        List<IPurchasable> purchasables = wrapper.GetData();

        IComparer<IPurchasable> myOrder = new MyOrderingClass();

        purchasables.Sort(myOrder);

        if (purchasables != null && purchasables.Count > 0)
        {
            // if the game is in Map mode, show zones only if is requested
            if ((MapLevelManager.Instance.modeMap && showInMapMode) || !MapLevelManager.Instance.modeMap)
            {
                foreach (IPurchasable purchasable in purchasables)
                {

                    IDataSimple data = (IDataSimple)(GlobalItemManager.Instance.GetSavedOrDefaultData(purchasable.GetFK()));

                    if (data.GetAmount() < 1) // If the amount of the item is less than 1 that indicates that the purchasable is not unlocked
                    {
                        // Only the first locked zone in subtype order is shown. Returning here
                        // skips the hiding code below.
                        InitWidget(widgetContainer,purchasable);
                        return;
                    }
                }
            }
        }

        widgetContainer.SetActive(false);
        if (widgetContainerNoZones != null)
        {
            widgetContainerNoZones.SetActive(true);
        }
    }

    public override void InitWidget(GameObject widget, IPurchasable p)
    {
        IDataSimple data = (IDataSimple)(GlobalItemManager.Instance.GetSavedOrDefaultData(p.GetFK()));

        UISprite background = ObjectFinder.Find<UISprite>(widget, "NextZoneBackground");
        UILabel icon = ObjectFinder.Find<UILabel>(widget, "ButtonTitleLabel");
        UILabel multipiler = ObjectFinder.Find<UILabel>(widget, "MultiplierToUnlock");

        if (background != null)
        {
            // The sprite name is the data's icon name followed by "_locked".
            string key = data.GetIcon() + "_locked";
            if (key == null || key.Equals(string.Empty))
            {
                key = data.GetIcon() + "_locked";
            }
            background.spriteName = key;
        }

        if (icon != null)
        {
            // The name is set as the localization key and applied immediately.
            icon.GetComponent<UILocalize>().key = p.GetName();
            icon.GetComponent<UILocalize>().OnLocalize();
        }

        if (multipiler != null)
        {
            // For example, an item value of 2 shows "X2".
            multipiler.text = "X" + data.GetItemValue();
        }
    }
}
