/*
 * Runs a paid continue. On enable it reads the continue cost from SFContinueVideoManager, shows it
 * as the y component of a price vector, and binds a ContinueAction to the button. A click asks
 * GlobalPurchaseManager to buy that price with an OnContinuePurchaseListener. On success the
 * listener unbinds the button, records analytics, respawns and resets the run, then doubles the
 * stored cost up to 560. On failure it shrinks the money widget and opens the sale screen with a
 * new listener for the same price.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour
{
	private const int MAX_BONBONS_PURCHASABLE_AMOUNT = 560;
	ZalsaVelUIButton button;
	Vector3 vectorPrice;

	private int cost = 2;

	public void Start ()
	{
		button = this.GetComponent<ZalsaVelUIButton>();
	}

	public void OnEnable()
	{
		cost = SFContinueVideoManager.Instance.Cost;
		vectorPrice = new Vector3 (0f, cost, 0f);
		FillUI.UpdatePrice(vectorPrice, this.gameObject);
		InitContinueButton ();
	}

	void UpdateCost(){
		cost = SFContinueVideoManager.Instance.Cost;
		// Each paid continue doubles the next cost and caps it: 2 becomes 4, while 300 would
		// become 600 and is cut to 560.
		cost = (int)(cost * 2f);
		cost = cost > MAX_BONBONS_PURCHASABLE_AMOUNT ? MAX_BONBONS_PURCHASABLE_AMOUNT : cost;
		// The cost is written back to the shared manager, so the next OnEnable shows the raised
		// price.
		SFContinueVideoManager.Instance.Cost = cost;
	}

	void InitContinueButton(){
		if (button == null) {
			button = this.GetComponent<ZalsaVelUIButton> ();
		} 
		// The handlers are cleared first so that enabling the object again does not stack several
		// purchase actions on one click.
		button.onClick.Clear ();
		button.onClick.Add (new ContinueAction (this, vectorPrice));

		UISprite dolares = ObjectFinder.Find<UISprite>(NGUITools.GetRoot(button.gameObject).gameObject,"UserMoney");
		float duration = 0.3f;
		Vector3 destinationScale = new Vector3(1,1,1);
		// Restores the money sprite to full scale, undoing the 0.8 shrink applied after a failed
		// purchase.
		TweenScale.Begin(dolares.gameObject, duration, destinationScale);
	}

	public void StopListener()
	{
		if (button != null) {
			button.onClick.Clear ();
		}
	}

	public class ContinueAction : EventDelegate
	{
		private ContinueButton continueButton;
		private Vector3 vectorPrice;
		public ContinueAction (ContinueButton continueButton ,Vector3 vectorPrice)
		{
			this.continueButton = continueButton;
			this.vectorPrice = vectorPrice;
		}

		public override bool Execute ()
		{
			OnContinuePurchaseListener purchasedListener = new OnContinuePurchaseListener (continueButton, vectorPrice);
			GlobalPurchaseManager.Instance.Buy(continueButton.vectorPrice,purchasedListener,"continue");
			return true;
		}
	}

	public class OnContinuePurchaseListener : OnPurchasedListener{
		ContinueButton continueButton;
		Vector3 vectorPrice;
		public OnContinuePurchaseListener(ContinueButton continueButton ,Vector3 vectorPrice){
			this.continueButton = continueButton;
			this.vectorPrice = vectorPrice;
		}

		public override void OnPurchased(bool canBuy)
		{
			base.OnPurchased(canBuy);
			if(canBuy)
			{
				if(continueButton!=null)
					continueButton.StopListener();

				AnalyticsManager.GetInstance().Continues++; 
				AnalyticsManager.GetInstance().TrackEvent("ModuleContinue", AnalyticsManager.GetInstance().ParamsFactory.GameContinue(), false);
				AnalyticsManager.GetInstance().TrackEvent("Continue Game", AnalyticsManager.GetInstance().ParamsFactory.ContinueGame(vectorPrice), false);
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackContinue(false);				

				//Store purchase tracking (if needed)
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(SFGameAnalyticsManager.CoinTransaction.Continue,null,vectorPrice);

				SceneAssembler.GetInstance().GetForrestControlScript().RespawnNow();
				SceneAssembler.GetInstance().GetSetGeneratorManager().ForrestReset();

				// The cost rises only after the continue is paid, and the shown price changes only
				// when OnEnable runs again.
				continueButton.UpdateCost();
			}else{
				UISprite dolares = ObjectFinder.Find<UISprite>(NGUITools.GetRoot(continueButton.button.gameObject).gameObject,"UserMoney");
				float duration = 0.2f;
				Vector3 destinationScale = new Vector3(0.8f,0.8f,0.8f);
				TweenScale.Begin(dolares.gameObject, duration, destinationScale);
				// A new listener is passed so that a purchase completed from the sale screen goes
				// through this same success path.
				GUIManager.GetInstance().ShowSaleGui(vectorPrice,new OnContinuePurchaseListener(continueButton, vectorPrice));
				GUIManager.GetInstance().mustRestart = true;
			}
		}
	}
}
