using UnityEngine;

/// <summary>
/// Buy helmet butto.
/// </summary>
public class BuyHelmetButton : MonoBehaviour
{
    /// <summary>
    /// The store helmets.
    /// </summary>
    private StoreHelmetsUpdateGUI storeHelmets;
    /// <summary>
    /// The show list by composition.
    /// </summary>
	private ShowListByCompositionIPurchasable showListByComposition;

    /// <summary>
    /// on buy helmet.
    /// </summary>
    public void BuyHelmet()
    {
        if(storeHelmets == null)
        {
            // References are found lazily on first tap and kept for later taps and the listener.
            storeHelmets = NGUITools.FindInParents<StoreHelmetsUpdateGUI>(transform);
        }
        IPurchasableSimple purchasable = storeHelmets.purchasable;
        
        if(showListByComposition == null)
        {
            // The list is looked up by name among this button's siblings.
            showListByComposition = ObjectFinder.Find<ShowListByCompositionIPurchasable>(transform.parent.gameObject, "WrapContent");
        }

        // The same listener is used for a direct purchase and for a purchase made through the
        // no-money sale screen.
        OnPurchasedListener onPurchaseListenerEquip = new OnPurchasedListenerHelmet(this);

        GlobalPurchaseManager.Instance.Buy(purchasable, new MoneyManagerGeneric(onPurchaseListenerEquip), false, onPurchaseListenerEquip);
    }

    /// <summary>
    /// The helmet equipped.
    /// </summary>
    public void Equiped()
    {
        DataUtils.EquipHelmet(storeHelmets.purchasable);
    }
    
    /// <summary>
    /// On purchased listener helmet.
    /// </summary>
    public class OnPurchasedListenerHelmet : OnPurchasedListener
    {
        /// <summary>
        /// The buy helmet button.
        /// </summary>
        private BuyHelmetButton buyHelmetButton;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BuyHelmetButton+OnPurchasedListenerHelmet"/> class.
        /// </summary>
        /// <param name="buyHelmetButton">Buy helmet button.</param>
        public OnPurchasedListenerHelmet(BuyHelmetButton buyHelmetButton) : base()
        {
            this.buyHelmetButton = buyHelmetButton;
        }
        
        /// <Summary>
        /// On purchasable.
        /// </Summary>
        /// <param name="canBuy">If set to <c>true</c> can buy.</param>
        public override void OnPurchased (bool canBuy)
        {
            base.OnPurchased (canBuy);

            if(canBuy)
            {
                // After buying, the helmet is equipped before the panel and lists are redrawn so
                // they show it as equipped.
                this.buyHelmetButton.Equiped();
                buyHelmetButton.storeHelmets.UpdateGUI(null);
                buyHelmetButton.showListByComposition.UpdateScrollViews();
                GUIManager.GetInstance().UpdateTopBarMoney(NGUITools.GetRoot(this.buyHelmetButton.gameObject));
            }
        }
    }

    /// <summary>
    /// Widget wrapper helmets.
    /// </summary>
    public class WidgetWrapperHelmets : InitWidgetWrapperIPurchasable
    {
        /// <summary>
        /// The buy helmet button.
        /// </summary>
        private BuyHelmetButton buyHelmetButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuyHelmetButton+WidgetWrapperHelmets"/> class.
        /// </summary>
        /// <param name="buyHelmetButton">Buy helmet button.</param>
        public WidgetWrapperHelmets(BuyHelmetButton buyHelmetButton)
        {
            this.buyHelmetButton = buyHelmetButton;
        }
        
        /// <summary>
        /// Inits the widget.
        /// </summary>
        /// <param name="widget">Widget.</param>
        /// <param name="data">Data.</param>
        public override void InitWidget (GameObject widget, IPurchasable data)
        {
            // Any widget init equips the current helmet and refreshes the panel and scroll views.
            buyHelmetButton.Equiped();
            buyHelmetButton.storeHelmets.UpdateGUI(null);
            buyHelmetButton.showListByComposition.UpdateScrollViews();
        }
    }
}
