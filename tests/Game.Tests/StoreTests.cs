using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 15-19 and 21: the shop, helmets, characters, offers, real-money purchases and mystery boxes.
public class StoreTests : GameTest
{
	[Fact]
	public void BoostBoughtInTheShopChargesCoinsAndIsSaved()
	{
		Boot();
		Shop.SetCoins(1200);
		GameObject shop = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_BOOST);

		Shop.Click(Shop.Row(shop, "helmets_consumable"), "ButtonPrice");

		Assert.Equal(700, Shop.Coins);
		Assert.Equal(1, Shop.Amount(83));
		Frames(30);
		Assert.Equal("700", Shop.Label(shop, "CoinCounter"));
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(700, Shop.Coins);
		Assert.Equal(1, Shop.Amount(83));
	}

	[Fact]
	public void TooFewCoinsOpenTheSaleDialogAndChargeNothing()
	{
		Boot();
		Shop.SetCoins(100);
		GameObject shop = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_BOOST);

		Shop.Click(Shop.Row(shop, "helmets_consumable"), "ButtonPrice");

		GameObject sale = Shop.Root("GUI_SALE");
		Assert.True(sale.activeInHierarchy);
		Assert.Equal("coins_title_monedas", Shop.Label(sale, "LabelTitle"));
		Shop.Click(sale, "SpritePriceButton");
		Assert.False(sale.activeInHierarchy);
		Assert.Equal(100, Shop.Coins);
		Assert.Equal(0, Shop.Amount(83));
	}

	[Fact]
	public void HelmetPickedInTheCarouselIsBoughtEquippedAndSaved()
	{
		Boot();
		Shop.SetCoins(2500);
		GameObject helmets = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_HELMETS);
		Shop.ScrollTo(helmets, "helmet_rocket");
		Assert.True(Shop.Find(helmets, "Buy").activeSelf);

		Shop.Click(helmets, "Buy");

		Assert.Equal(500, Shop.Coins);
		Assert.Equal(76, SceneAssembler.GetInstance().GetActualHelmet());
		Assert.True(Shop.Find(helmets, "Equiped").activeSelf);
		Assert.False(Shop.Find(helmets, "Buy").activeSelf);
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(1, Shop.Amount(76));
		Assert.Equal(76, SceneAssembler.GetInstance().GetActualHelmet());
	}

	[Fact]
	public void OwnedHelmetOffersSelectInsteadOfBuyAndSelectingEquipsIt()
	{
		Boot();
		Shop.SetCoins(2500);
		GameObject helmets = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_HELMETS);
		Shop.ScrollTo(helmets, "helmet_rocket");
		Shop.Click(helmets, "Buy");
		Shop.ScrollTo(helmets, "helmet_helix");
		Assert.True(Shop.Find(helmets, "Select").activeSelf);
		Assert.False(Shop.Find(helmets, "Buy").activeSelf);

		Shop.Click(helmets, "Select");

		Assert.Equal(73, SceneAssembler.GetInstance().GetActualHelmet());
		Assert.True(Shop.Find(helmets, "Equiped").activeSelf);
		Assert.Equal(500, Shop.Coins);
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(73, SceneAssembler.GetInstance().GetActualHelmet());
	}

	[Fact]
	public void BoughtHelmetIsTheOnlyOneEquippedAfterARestart()
	{
		Boot();
		Shop.SetCoins(2000);
		GameObject helmets = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_HELMETS);
		Shop.ScrollTo(helmets, "helmet_rocket");
		Shop.Click(helmets, "Buy");
		EngineHost.ApplicationQuit();

		Restart();

		Assert.Equal("", ((IDataDescription)GlobalItemManager.Instance.GetSavedOrDefaultData(73)).GetDescription());
	}

	[Fact]
	public void CharacterBoughtOnTheSelectScreenIsOwnedAndCharged()
	{
		Boot();
		Shop.SetCoins(3500);
		GameObject select = Shop.Open(GUIManager.GUIInterface.GUI_SELECT_CHARACTER);
		Shop.Click(select, "Next");
		Assert.Equal("character_title_bubba", Shop.Label(select, "Store Character Title"));

		Shop.Click(select, "coins background");

		Assert.Equal(500, Shop.Coins);
		Assert.Equal(1, Shop.Amount(9));
		Assert.True(Shop.Find(select, "Tap To Select Background").activeSelf);
		Assert.False(Shop.Find(select, "coins background").activeSelf);
	}

	[Fact]
	public void OwnedCharacterTappedToSelectIsWornAndSaved()
	{
		Boot();
		GlobalPurchaseManager.Instance.IncrementAmount(9, 1);
		GameObject select = Shop.Open(GUIManager.GUIInterface.GUI_SELECT_CHARACTER);
		Shop.Click(select, "Next");

		Shop.Click(select, "Tap To Select Background");

		Assert.Equal(9, PlayerSaveGame.GetInstance().GetActualCharacterID());
		Assert.Equal("character_title_bubba", CharactersManager.selectedCharacterName);
		Assert.False(Shop.Find(select, "Tap To Select Background").activeSelf);
		EngineHost.ApplicationQuit();
		Restart();
		Assert.Equal(9, PlayerSaveGame.GetInstance().GetActualCharacterID());
	}

	[Fact]
	public void StarterPackGrantsItsContentsOnlyAfterPayment()
	{
		try
		{
			Boot();
			GameObject shop = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_BOOST);
			Shop.Click(Shop.Row(shop, "starter_pack"), "ButtonPrice");
			Assert.Equal(0, Shop.Amount(106));
			Assert.Equal(0, Shop.Amount(83));

			IAP.ApproveNextPurchase();
			Shop.Click(Shop.Row(shop, "starter_pack"), "ButtonPrice");

			Assert.Equal(1, Shop.Amount(106));
			Assert.Equal(new[] { 2, 2, 2 }, new[] { Shop.Amount(83), Shop.Amount(84), Shop.Amount(85) });
			Assert.Equal(5000, Shop.Coins);
			shop = Shop.Root("GUI_SHOP_BOOST");
			Assert.DoesNotContain(shop.GetComponentsInChildren<UILabel>(), l => l.text == "starter_pack");
		}
		finally { Shop.ForgetStoreAccount(); }
	}

	[Fact]
	public void GameOverOfferSellsTheRecommendedHelmetAtHalfPriceOnlyWhileShown()
	{
		Boot();
		Shop.SetCoins(3000);
		GlobalPurchaseManager.Instance.SetRecommendedOffer(76, 0);
		GameObject offer = Shop.Open(GUIManager.GUIInterface.GUI_GAME_OVER_INFO_PURCHASABLE);
		Assert.Equal("1000", Shop.Label(offer, "LabelPrice"));
		Assert.Equal("50%", Shop.Label(offer, "DiscountLabel"));

		Shop.Click(offer, "ButtonPrice");
		GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MAIN_MENU);

		Assert.Equal(2000, Shop.Coins);
		Assert.Equal(1, Shop.Amount(76));
		Assert.Equal(76, SceneAssembler.GetInstance().GetActualHelmet());
		Assert.Equal(new Vector3(2000, 0, 0), GlobalPurchaseManager.Instance.GetPrice(GlobalPurchaseManager.Instance.GetPurchasable(76, 0)));
	}

	[Fact]
	public void CoinPackIsCreditedOnlyForAnApprovedPayment()
	{
		Boot();
		IPurchasable pack = GlobalPurchaseManager.Instance.GetPurchasable(10, 1);
		Shop.BuyInCoinStore(pack);
		Assert.Equal(0, Shop.Coins);

		IAP.ApproveNextPurchase();
		Shop.BuyInCoinStore(pack);
		Shop.BuyInCoinStore(pack);

		Assert.Equal(15000, Shop.Coins);
	}

	[Fact]
	public void WithoutConnectionAPurchaseShowsTheConnectionProblem()
	{
		try
		{
			Boot();
			Application.internetReachability = NetworkReachability.NotReachable;
			IAP.ApproveNextPurchase();

			Shop.BuyInCoinStore(GlobalPurchaseManager.Instance.GetPurchasable(10, 1));

			Assert.Equal(GUIManager.GUIInterface.GUI_CONNECTION_PROBLEM, GUIManager.GetInstance().ActualMenu);
			Assert.Equal(0, Shop.Coins);
		}
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}

	[Fact]
	public void RestoreOnANewInstallGrantsWhatTheStoreAccountOwns()
	{
		try
		{
			Boot();
			IAP.ApproveNextPurchase();
			Shop.Click(Shop.Row(Shop.Open(GUIManager.GUIInterface.GUI_SHOP_BOOST), "starter_pack"), "ButtonPrice");
			EngineHost.ApplicationQuit();

			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dataPath, "new-install"));
			Restart();
			Boot();
			GameObject restore = Shop.RestoreButton();
			restore.GetComponent<RestorePurchases>().RestorePurchasesNow();

			Assert.Equal("restore_ok_title", Shop.Label(restore, "LabelTitle"));
			Assert.Equal(1, Shop.Amount(106));
		}
		finally { Shop.ForgetStoreAccount(); }
	}

	[Fact]
	public void AdRewardIsGivenOncePerDay()
	{
		Boot();
		GameObject rewards = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_REWARDS);
		string reward = rewards.GetComponentInChildren<SFRewardButton>().name;

		Shop.Click(rewards, reward);
		Shop.Click(rewards, reward);
		Assert.Equal(150, Shop.Coins);
		Assert.Equal(1, Shop.Amount(100));

		rewards = Shop.Reopen(GUIManager.GUIInterface.GUI_SHOP_REWARDS);
		Shop.Click(rewards, reward);
		Assert.Equal(150, Shop.Coins);
		Assert.False(rewards.GetComponentInChildren<SFRewardButton>().enabled);
	}

	[Fact]
	public void AdRewardIsOfferedAgainADayAfterItWasShown()
	{
		Boot();
		GameObject rewards = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_REWARDS);
		string reward = rewards.GetComponentInChildren<SFRewardButton>().name;
		Shop.Click(rewards, reward);

		((ItemSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(107)).amount -= 24 * 60 * 60;
		rewards = Shop.Reopen(GUIManager.GUIInterface.GUI_SHOP_REWARDS);
		Shop.Click(rewards, reward);

		Assert.Equal(300, Shop.Coins);
	}

	[Fact]
	public void MysteryBoxPickedUpInARunOpensAtGameOverAndGrantsOnePrize()
	{
		Boot();
		GameObject pickup = new GameObject("MysteryBoxPickup");
		pickup.AddComponent<PickUpAMisteryBox>();
		Frames(1);
		pickup.SendMessage("OnTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(1, Shop.Amount(126));
		int[] before = Shop.Prizes();

		SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface(true);
		Assert.Equal(0, Shop.Amount(126));
		Shop.Click(Shop.Root("GUI_MYSTERY_BOX"), "Box");

		int[] gained = Shop.Prizes().Zip(before, (a, b) => a - b).ToArray();
		Assert.Single(gained, g => g != 0);
		Assert.Contains(gained.Max(), new[] { 1, 500 });
		Assert.EndsWith("+" + gained.Max(), Shop.Label(Shop.Root("GUI_MYSTERY_BOX"), "RewardLabel"));
	}

	[Fact]
	public void SuperMysteryBoxBoughtWithBonbonsDrawsOnlyPrizesWeightedForTheFirstOpenings()
	{
		Boot();
		Shop.SetCoins(0, 15);
		GameObject shop = Shop.Open(GUIManager.GUIInterface.GUI_SHOP_BOOST);
		Shop.Click(Shop.Row(shop, "super_mystery_box"), "ButtonPrice");
		Assert.Equal(0, Shop.Bonbons);

		Shop.Click(Shop.Root("GUI_SUPER_MISTERY_BOX"), "Box");

		Assert.Equal(3, Shop.Amount(83));
		Assert.Equal(0, Shop.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("super_mistery_box_number"));
	}
}

// What the store tests share: coins, saved amounts and the GUI screens the game shows.
static class Shop
{
	public static int Coins { get { return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL); } }
	public static int Bonbons { get { return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_PREMIUM); } }

	public static void SetCoins(int coins, int bonbons = 0)
	{
		PlayerSaveGame.GetInstance().SetCoins(new Vector3(coins, bonbons, 0));
	}

	// Coins and the three boosts, the prizes a mystery box or daily reward can give.
	public static int[] Prizes()
	{
		return new[] { Coins, Amount(83), Amount(84), Amount(85) };
	}

	public static int Amount(int id)
	{
		return ((IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(id)).GetAmount();
	}

	public static GameObject Open(GUIManager.GUIInterface menu)
	{
		GUIManager.GetInstance().ShowMenu(menu);
		EngineHost.Step(GameTest.FrameTime);
		return GUIManager.GetInstance().GetGenericUIRoot(menu).gameObject;
	}

	public static GameObject Root(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<UIRoot>().Select(r => r.gameObject).FirstOrDefault(g => g.name.StartsWith(name));
	}

	public static GameObject Find(GameObject parent, string name)
	{
		return parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
	}

	public static string Label(GameObject parent, string name)
	{
		return Find(parent, name).GetComponent<UILabel>().text;
	}

	// The row of a store list whose title shows this text.
	public static GameObject Row(GameObject list, string title)
	{
		return list.GetComponentsInChildren<UILabel>(true).First(l => l.name == "LabelTitle" && l.text == title).transform.parent.gameObject;
	}

	// NGUI's click on the named object, as the host delivers it (only a visible object takes it), then one frame.
	public static void Click(GameObject parent, string name)
	{
		Find(parent, name).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step(GameTest.FrameTime);
	}

	// Leaving a screen and coming back builds it again from the saved state.
	public static GameObject Reopen(GUIManager.GUIInterface menu)
	{
		GUIManager.GetInstance().DestroyInterface(menu);
		GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MAIN_MENU);
		EngineHost.Step(GameTest.FrameTime);
		return Open(menu);
	}

	// A tap on a pack in the coin store: the store list's click delegate and purchase listener for that row.
	public static void BuyInCoinStore(IPurchasable pack)
	{
		GameObject row = new GameObject("CoinStoreRow");
		new EventDelegatePurchasableOnClick(pack, new StoreShowPurchasableList.OnPurchasedListenerGraphics(row, new EventDelegate())).Execute();
		EngineHost.Step(GameTest.FrameTime);
	}

	// The settings' restore button: its title reports the result.
	public static GameObject RestoreButton()
	{
		GameObject button = new GameObject("RestorePurchases");
		RestorePurchases restore = button.AddComponent<RestorePurchases>();
		restore.initWidgetWrapperOnRestored = button.AddComponent<InitWidgetWrapperWasRestored>();
		GameObject title = new GameObject("LabelTitle");
		title.transform.parent = button.transform;
		title.AddComponent<UILabel>();
		title.AddComponent<UILocalize>();
		return button;
	}

	// A test run is a fresh program but the billing stand-in keeps the store account's owned products in a static list
	// that the test base does not reset; a test that buys a one-time product clears it.
	public static void ForgetStoreAccount()
	{
		((IList)typeof(IAP).GetField("owned", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	// Scrolling the helmet carousel shrinks the rows passed by and brings the row with this icon to full size, which selects it.
	public static void ScrollTo(GameObject helmets, string icon)
	{
		HelmetSelectByScroll[] rows = helmets.GetComponentsInChildren<HelmetSelectByScroll>();
		foreach (HelmetSelectByScroll row in rows) row.transform.localScale = Vector3.one * 0.6f;
		EngineHost.Step(GameTest.FrameTime);
		rows.First(r => r.GetComponent<UISprite>().spriteName == icon).transform.localScale = Vector3.one;
		EngineHost.Step(GameTest.FrameTime);
	}
}
