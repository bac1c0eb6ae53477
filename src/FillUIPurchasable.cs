/*
 * Fills a shop row widget from a purchasable. Name, description and icon come from its data
 * description, if it has one. The price comes from the global purchase manager. The price button's
 * click handlers are replaced with one that buys this item.
 */
using UnityEngine;

public class FillUIPurchasable
{
    public FillUIPurchasable()
    {
    }

    public static void InitPurchasable(IPurchasable purchasable, UnityEngine.GameObject widget, OnPurchasedListener onPurchasedListener)
    {
        // These empty strings remain when the item has no data description.
        string name = string.Empty;
        string description = string.Empty;
        string iconName = string.Empty;
        if (purchasable is IDataDescription) {
            IDataDescription dataDescription = (IDataDescription)purchasable;
            name = dataDescription.GetName();
            description = dataDescription.GetDescription();
            iconName = dataDescription.GetIcon();
        }
        Vector3 price = GlobalPurchaseManager.Instance.GetPrice(purchasable);
        FillUI.UpdateInterface(widget, price, name, description, iconName);
        ZalsaVelUIButton button = ObjectFinder.Find<ZalsaVelUIButton>(widget, FillUI.BUTTON_PRICE);
        // Clearing first stops a reused widget from keeping handlers for an earlier item.
        button.onClick.Clear();
        button.onClick.Add(new EventDelegatePurchasableOnClick(purchasable, onPurchasedListener));
    }

    public static void ModifySpriteAspectRatio(GameObject widget, float ratio) {
        UISprite sprite = ObjectFinder.Find<UISprite>(widget, FillUI.SPRITE_ICON);
        sprite.aspectRatio = ratio;
    }
}
