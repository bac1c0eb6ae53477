using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store show purchasable list.
/// </summary>
public class StoreShowPurchasableList : MonoBehaviour
{
    /// <summary>
    /// Row to instantiate.
    /// </summary>
    public GameObject rowToInstantiate;
    /// <summary>
    /// The types of purchables.
    /// </summary>
    public int[] defaultDataTypes;
    /// <summary>
    /// The reposition.
    /// </summary>
    public float reposition = 0.5f;
    /// <summary>
    /// The first reposition.
    /// </summary>
    public float firstReposition = 0.1f;
    /// <summary>
    /// The order.
    /// </summary>
    protected int order = 10099;
    /// <summary>
    /// whether the list should dismiss the purchasables that he already bought
    /// </summary>
    public bool dismissIfComplete = true;
    /// <summary>
    /// Flag to avoid to recreate twice the items.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Created in Awake so OnEnable, which Unity calls after Awake, can already add to it.
        this.storeConsumableList = new Dictionary<IPurchasable, GameObject>();
    }
    /// <summary>
    /// The helmet consumable widget.
    /// </summary>
    private GameObject helmetConsumableWidget;
    /// <summary>
    /// The helmet purchasable.
    /// </summary>
    private IPurchasable helmetConsumablePurchasable;
    protected Dictionary<IPurchasable, GameObject> storeConsumableList;
    
    /// <summary>
    /// on enable.
    /// </summary>
    protected virtual void OnEnable()
    {
        // The list is built once; later enables only refresh the helmet row, whose icon follows
        // the equipped helmet.
        if (!this.initialized)
        {
            beforeInitAction();
            List<IPurchasable> purchasables = new List<IPurchasable>();
            foreach (int defaultDataType in defaultDataTypes)
            {
                purchasables.AddRange(GlobalPurchaseManager.Instance.LoadDefaultDataByType(defaultDataType));
            }
            
            UITable container = GetComponent<UITable>();
            
            foreach(IPurchasable purchasable in purchasables)
            {
                // Items that can no longer be bought are skipped unless dismissIfComplete is off.
                bool canBuyPurchasable = GlobalPurchaseManager.Instance.CanBuyPurchasable(purchasable);
                if (canBuyPurchasable || !this.dismissIfComplete)
                {
                    GameObject widget = (GameObject)GameObject.Instantiate(this.rowToInstantiate);
                    // Names come from a counter starting at 10099, so rows keep load order when
                    // the table sorts by name as long as the count stays in the same number of
                    // digits.
                    widget.name = this.order.ToString();
                    if (widget != null)
                    {
                        string description = purchasable.GetDescription();
                        if (purchasable is IPurchasableSimple)
                        {
                            // Simple purchasables use the description as a localization key with a
                            // {0} slot for the amount.
                            description = Localization.Get(description);
                            description = string.Format(description, ((IPurchasableSimple)purchasable).GetAmount());
                        }
                        string icon = purchasable.GetIcon();
                        // FK 83 shows the icon of the helmet now equipped, so its widget is kept
                        // for refresh on later enables.
                        if(purchasable.GetFK() == 83)
                        {
                            this.helmetConsumableWidget = widget;
                            this.helmetConsumablePurchasable = purchasable;
                            IDataSimple iData = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(SceneAssembler.GetInstance().GetActualHelmet());
                            // Takes the first purchasable for the equipped helmet's data; an empty
                            // result throws.
                            IPurchasable purchasableTemp = GlobalPurchaseManager.Instance.LoadDefaultData(iData)[0];
                            icon =  purchasableTemp.GetIcon();
                        }
                        FillUI.UpdateInterface(widget, DataUtils.GetPrice(purchasable), purchasable.GetName(), description, icon);
                        
                        // Subclass setup runs before the widget is parented, so it must not rely
                        // on the widget's place in the hierarchy.
                        this.InitWidget(widget, purchasable);

                        widget.transform.position = this.transform.position;
                        widget.transform.parent = this.transform;
                        
                        UIStretch uiStretch = widget.GetComponent<UIStretch>();
                        if (uiStretch != null)
                        {
                            // The stretch must size against this list, which only becomes the
                            // parent on the line above.
                            uiStretch.container = widget.transform.parent.gameObject;
                        }
                        
                        InitOnClickListenersWidget(widget, purchasable);
                        if (purchasable.GetFK() == 106)
                        {
                            FillUI.UpdateAspectRatio(widget, 1.8285f);
                        }

                        if (purchasable.GetDataType() == 10)
                        {
                            this.storeConsumableList.Add(purchasable, widget);
                        }
                    }
                    // The counter moves on only for rows actually created, so skipped items leave
                    // no gap in names.
                    this.order++;
                }
            }
            
            if (container != null)
            {
                // The table is repositioned twice, after a short and a longer delay, to pick up
                // widgets that settle their size late.
                this.Invoke("RepositionNow", this.firstReposition);
                this.Invoke("RepositionNow", this.reposition);
            }
            
            // Set before AfterInitAction so subclasses see the list as built.
            this.initialized = true;
            AfterInitAction();
        }
        else
        {
            if(helmetConsumableWidget != null && helmetConsumablePurchasable != null)
            {
                string description = helmetConsumablePurchasable.GetDescription();
                if (helmetConsumablePurchasable is IPurchasableSimple)
                {
                    description = Localization.Get(description);
                    description = string.Format(description, ((IPurchasableSimple)helmetConsumablePurchasable).GetAmount());
                }
                IDataSimple iData = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(SceneAssembler.GetInstance().GetActualHelmet());
                IPurchasable purchasableTemp = GlobalPurchaseManager.Instance.LoadDefaultData(iData)[0];
                FillUI.UpdateInterface(this.helmetConsumableWidget, DataUtils.GetPrice(helmetConsumablePurchasable), helmetConsumablePurchasable.GetName(), description, purchasableTemp.GetIcon());
            }
        }
    }
    
    /// <summary>
    /// before init action.
    /// </summary>
    protected virtual void beforeInitAction()
    {
        
    }
    
    /// <summary>
    /// after init action.
    /// </summary>
    protected virtual void AfterInitAction()
    {
        
    }
    
    /// <summary>
    /// Repositions the now.
    /// </summary>
    public void RepositionNow()
    {
        UITable container = GetComponent<UITable>();
        // Assumes a UITable on this object; Invoke is only scheduled when one was found.
        container.repositionNow = true;
    }
    
    /// <summary>
    /// Inits the widget.
    /// </summary>
    /// <param name="widget">Widget.</param>
    /// <param name="purchasable">Purchasable.</param>
    public virtual void InitWidget(GameObject widget, IPurchasable purchasable)
    {
        
    }
    
    /// <summary>
    /// Inits the on click listeners widget.
    /// </summary>
    /// <param name="_widgetGameObject">Widget game object.</param>
    /// <param name="_purchasable">Purchasable.</param>
    public void InitOnClickListenersWidget(GameObject _widgetGameObject, IPurchasable _purchasable)
    {
        ZalsaVelUIButton uiButton = _widgetGameObject.GetComponentInChildren<ZalsaVelUIButton>();
        if (uiButton != null)
        {
            uiButton.onClick.Add(GetUpdateLogicListener(_widgetGameObject, _purchasable));
        }
    }
    
    /// <summary>
    /// Gets the update logic listener.
    /// </summary>
    /// <returns>The update logic listener.</returns>
    /// <param name="_widgetGameObject">Widget game object.</param>
    /// <param name="_purchasable">Purchasable.</param>
    public virtual EventDelegate GetUpdateLogicListener(GameObject _widgetGameObject, IPurchasable _purchasable)
    {
        // FK 106 is the starter pack: buying it applies the pack and closes the boost shop instead
        // of redrawing one row.
        if (_purchasable.GetFK() != 106)
        {
            return new EventDelegatePurchasableOnClick(_purchasable, new OnPurchasedListenerGraphics(_widgetGameObject, GetUpdateGraphics(_widgetGameObject, _purchasable)));
        }
        else
        {
            return new EventDelegatePurchasableOnClick(_purchasable, new OnPurchaseListenerBuyPackAndReset());
        }
    }
    
    /// <summary>
    /// Gets the update graphics.
    /// </summary>
    /// <returns>The update graphics.</returns>
    /// <param name="_widgetGameObject">Widget game object.</param>
    /// <param name="_purchasable">Purchasable.</param>
    public virtual EventDelegate GetUpdateGraphics(GameObject _widgetGameObject, IPurchasable _purchasable)
    {
        return new EventDelegateUpdateGenericGraphics(this, _widgetGameObject, _purchasable);
    }
    /// <summary>
    /// Event delegate update generic graphics.
    /// </summary>
    public class EventDelegateUpdateGenericGraphics : EventDelegate
    {
        /// <summary>
        /// The widget game object.
        /// </summary>
        private GameObject widgetGameObject;
        /// <summary>
        /// The purchasable.
        /// </summary>
        private IPurchasable purchasable;
        /// <summary>
        /// The show purchasable list.
        /// </summary>
        private StoreShowPurchasableList showPurchasableList;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoreShowPurchasableList+EventDelegateUpdateGenericGraphics"/> class.
        /// </summary>
        /// <param name="showPurchasableList">Show purchasable list.</param>
        /// <param name="_widgetGameObject">Widget game object.</param>
        /// <param name="_purchasable">Purchasable.</param>
        public EventDelegateUpdateGenericGraphics(StoreShowPurchasableList showPurchasableList, GameObject _widgetGameObject, IPurchasable _purchasable)
        {
            this.purchasable = _purchasable;
            this.widgetGameObject = _widgetGameObject;
            this.showPurchasableList = showPurchasableList;
        }
       
        /// <summary>
        /// Execute this instance.
        /// </summary>
        public override bool Execute()
        {
            // Rebuilds the row text and icon as in the first build, then lets the subclass update
            // levels and amounts.
            string description = this.purchasable.GetDescription();
            if (this.purchasable is IPurchasableSimple)
            {
                description = Localization.Get(description);
                description = string.Format(description, ((IPurchasableSimple)this.purchasable).GetAmount());
            }
            string icon = this.purchasable.GetIcon();
            if(this.purchasable.GetFK() == 83)
            {
                IDataSimple iData = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(SceneAssembler.GetInstance().GetActualHelmet());
                IPurchasable purchasableTemp = GlobalPurchaseManager.Instance.LoadDefaultData(iData)[0];
                icon =  purchasableTemp.GetIcon();
            }
            FillUI.UpdateInterface(this.widgetGameObject, DataUtils.GetPrice(this.purchasable), this.purchasable.GetName(), description, icon);

            Debug.Log("<color=yellow>EventDelegateUpdateGenericGraphics EventDelegateUpdateGenericGraphics</color>");

            showPurchasableList.InitWidget(widgetGameObject, purchasable);

            return true;
        }
    }

    /// <summary>
    /// On purchased listener graphics.
    /// </summary>
    public class OnPurchasedListenerGraphics : OnPurchasedListener
    {
        /// <summary>
        /// The event delegate.
        /// </summary>
        private EventDelegate eventDelegate;
        /// <summary>
        /// The widget game object.
        /// </summary>
        private GameObject widgetGameObject;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="StoreShowPurchasableList+OnPurchasedListenerGraphics"/> class.
        /// </summary>
        /// <param name="widgetGameObject">Widget game object.</param>
        /// <param name="eventDelegate">Event delegate.</param>
        public OnPurchasedListenerGraphics(GameObject widgetGameObject, EventDelegate eventDelegate) 
        {
            this.eventDelegate = eventDelegate;
            this.widgetGameObject = widgetGameObject;
        }
        
        /// <Summary>
        /// On purchasable.
        /// </Summary>
        /// <param name="canBuy">If set to <c>true</c> can buy.</param>
        public override void OnPurchased (bool canBuy)
        {
            base.OnPurchased (canBuy);
            // Nothing happens on a failed purchase beyond the base handling.
            if(canBuy)
            {
                //1 - Update logic
                eventDelegate.Execute();
                
                //2 - Update money
                GUIManager.GetInstance().UpdateTopBarMoney(NGUITools.GetRoot(widgetGameObject));
            }
        }
    }

    /// <summary>
    /// On purchase listener buy pack and reset.
    /// </summary>
    public class OnPurchaseListenerBuyPackAndReset : OnPurchasedListener
    {
        public OnPurchaseListenerBuyPackAndReset() : base()
        {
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
                GlobalPurchaseManager.Instance.StarterPack();
                // The shop is destroyed and the GUI refreshed because the pack changes many rows
                // at once.
                GUIManager.GetInstance().DestroyInterface(GUIManager.GUIInterface.GUI_SHOP_BOOST);
                GUIManager.GetInstance().RefreshActualGUI();
            }
        }
    }
}
