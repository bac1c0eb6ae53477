using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Menu = GUIManager.GUIInterface;

// The main menu's screens and their ways back, and the shop, helmets, characters, offers,
// real-money purchases and restore, free rewards and mystery boxes, all through the clicks a player makes.
public class StoreTests : GameTest
{
	// A start of a player past the tutorial with these coins and bonbons, saved as the game saves them.
	internal static void StartWith(int coins, int bonbons = 0)
	{
		Restart();
		PlayerSaveGame save = PlayerSaveGame.GetInstance();
		save.SetTimesEntered(1);
		save.SetCoins(new Vector3(coins, bonbons, 0));
		save.Commit();
		PlayerPrefs.SetInt(Constants.HAS_ENDED_TUTORIAL_PREF, 0);
		PlayerPrefs.Save();
		Restart();
		Boot();
	}

	[Theory]
	[InlineData("Shop", Menu.GUI_SHOP_BOOST, Menu.GUI_MAIN_MENU)]
	[InlineData("Shop,Rewards", Menu.GUI_SHOP_REWARDS, Menu.GUI_SHOP_BOOST)]
	[InlineData("Helmets", Menu.GUI_SHOP_HELMETS, Menu.GUI_MAIN_MENU)]
	[InlineData("SelectCharacter", Menu.GUI_SELECT_CHARACTER, Menu.GUI_MAIN_MENU)]
	[InlineData("Missions", Menu.GUI_GOALS_MISSIONS, Menu.GUI_MAIN_MENU)]
	[InlineData("Missions,Achievements", Menu.GUI_GOALS_ACHIEVEMENTS, Menu.GUI_GOALS_MISSIONS)]
	[InlineData("DailyChallenge", Menu.GUI_DAILY_CHALLENGE, Menu.GUI_MAIN_MENU)]
	public void ButtonsOpenTheirScreenAndBackOrTheBackKeyReturns(string buttons, Menu screen, Menu back)
	{
		StartWith(0);
		string[] path = buttons.Split(',');
		foreach (string button in path) Program.Click(button);
		Assert.True(Shown(screen));

		Program.Click("Back");
		Assert.True(Shown(back));

		Program.Click(path[path.Length - 1]);
		Assert.True(Shown(screen));
		Program.Key("Escape");
		Assert.True(Shown(back));
	}

	[Fact]
	public void BoostBoughtWithCoinsLowersTheCoinsAndRaisesTheItemSaved()
	{
		StartWith(1200);
		Program.Click("Shop");

		Program.Click(Row("helmets_consumable") + "/ButtonPrice");

		Assert.Equal(700, Shop.Coins);
		Assert.Equal(1, Shop.Amount(83));
		StartAgain();
		Assert.Equal(700, Shop.Coins);
		Assert.Equal(1, Shop.Amount(83));
	}

	[Fact]
	public void TooFewCoinsOpenTheSaleDialogWhosePurchaseIsRefusedUnpaid()
	{
		StartWith(100);
		Program.Click("Shop");

		Program.Click(Row("helmets_consumable") + "/ButtonPrice");

		Assert.True(GUIManager.GetInstance().IsSaleEnable());
		Assert.Equal(Localization.Get("coins_title_monedas"), Shop.Label(Shop.Root("GUI_SALE"), "LabelTitle"));
		Program.Click("SpritePriceButton");
		Assert.False(GUIManager.GetInstance().IsSaleEnable());
		Assert.Equal(100, Shop.Coins);
		Assert.Equal(0, Shop.Amount(83));
		// The dialog closed by the refused payment gives the shop its back key again.
		Program.Key("Escape");
		Assert.True(Shown(Menu.GUI_MAIN_MENU));
	}

	// The back key closes the sale dialog only; the shop's own back key works again after it.
	[Fact]
	public void BackKeyClosesTheSaleDialogAndThenLeavesTheShop()
	{
		StartWith(100);
		Program.Click("Shop");
		Program.Click(Row("helmets_consumable") + "/ButtonPrice");

		Program.Key("Escape");
		Assert.False(GUIManager.GetInstance().IsSaleEnable());
		Assert.True(Shown(Menu.GUI_SHOP_BOOST));

		Program.Key("Escape");
		Assert.True(Shown(Menu.GUI_MAIN_MENU));
	}

	// The sale dialog closed by its X gives the shop its back key again.
	[Fact]
	public void TheSaleDialogClosedByItsXGivesTheShopItsBackKey()
	{
		StartWith(100);
		Program.Click("Shop");
		Program.Click(Row("helmets_consumable") + "/ButtonPrice");

		Program.Click("close");
		Program.Key("Escape");

		Assert.False(GUIManager.GetInstance().IsSaleEnable());
		Assert.True(Shown(Menu.GUI_MAIN_MENU));
	}

	// The carousel selects the helmet dragged to its middle.
	[Fact]
	public void HelmetDraggedToBoughtAndEquippedStaysEquippedAfterARestart()
	{
		StartWith(2500);
		Program.Click("Helmets");
		Assert.Equal(Localization.Get("helmet_helix_hat"), Shop.Label(Shop.Root("GUI_SHOP_HELMETS"), "LabelTitle"));
		Assert.True(Visible("Equiped"));

		Program.Drag("Helmet(Clone) -250");
		Assert.Equal(Localization.Get("helmet_rocket_hat"), Shop.Label(Shop.Root("GUI_SHOP_HELMETS"), "LabelTitle"));
		Assert.True(Visible("76(Clone)"));
		Assert.True(Visible("Buy"));
		Program.Click("Buy");

		Assert.Equal(500, Shop.Coins);
		Assert.True(Visible("Equiped"));
		Assert.Equal(76, SceneAssembler.GetInstance().GetActualHelmet());
		StartAgain();
		Assert.Equal(76, SceneAssembler.GetInstance().GetActualHelmet());
		Program.Click("Helmets");
		Program.Drag("Helmet(Clone) -250");
		Assert.True(Visible("Equiped"));

		Program.Drag("Helmet(Clone) 250");
		Assert.True(Visible("Select"));
		Program.Click("Select");
		Assert.Equal(73, SceneAssembler.GetInstance().GetActualHelmet());
	}

	[Fact]
	public void CharacterBoughtAndSelectedIsSaved()
	{
		StartWith(3500);
		Program.Click("SelectCharacter");
		Program.Click("Next");
		Assert.Equal(Localization.Get("character_title_bubba"), Shop.Label(Shop.Root("GUI_SELECT_CHARACTER"), "Store Character Title"));

		Program.Click("coins background");
		Assert.Equal(500, Shop.Coins);
		Assert.False(Visible("coins background"));
		Program.Click("Tap To Select Background");

		Assert.Equal(9, PlayerSaveGame.GetInstance().GetActualCharacterID());
		StartAgain();
		Assert.Equal(9, PlayerSaveGame.GetInstance().GetActualCharacterID());
		Assert.Equal(1, Shop.Amount(9));
	}

	// The click once ran its buy action again and again (each redraw put a new one in its place).
	[Fact]
	public void CharacterWithTooFewCoinsOpensTheSaleDialogAndIsNotBought()
	{
		StartWith(100);
		Program.Click("SelectCharacter");
		Program.Click("Next");

		Program.Click("coins background");

		Assert.True(GUIManager.GetInstance().IsSaleEnable());
		Assert.Equal(100, Shop.Coins);
		Assert.Equal(0, Shop.Amount(9));
		Assert.True(Visible("coins background"));
	}

	// The offers are paid with real money, which the billing stand-in never takes; nor does it own anything to restore.
	[Fact]
	public void OffersAreRefusedUnpaidAndRestoreGrantsNothing()
	{
		StartWith(0);
		Program.Click("Shop");

		Program.Click(Row("starter_pack") + "/ButtonPrice");
		Program.Click(Row("double_coins") + "/ButtonPrice");
		Program.Click("Back");
		Program.Click("Settings");
		Program.Click("RestorePurchases");

		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { Shop.Coins, Shop.Amount(106), Shop.Amount(88), Shop.Amount(83), Shop.Amount(84), Shop.Amount(85) });
		Assert.Equal(Localization.Get("restore_purchases"), Shop.Label(Shop.Root("GUI_SETTINGS"), "LabelTitle"));
	}

	// A purchase the store approves is granted; a new install restores what the store account owns.
	[Fact]
	public void PaidStarterPackIsGrantedAndRestoredOnANewInstall()
	{
		StartWith(0);
		Program.Click("Shop");
		IAP.ApproveNextPurchase();

		Program.Click(Row("starter_pack") + "/ButtonPrice");

		Assert.Equal(new[] { 1, 2, 2, 2, 5000 }, new[] { Shop.Amount(106), Shop.Amount(83), Shop.Amount(84), Shop.Amount(85), Shop.Coins });
		EngineHost.ApplicationQuit();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dataPath, "new-install"));
		StartWith(0);
		Program.Click("Settings");
		Program.Click("RestorePurchases");
		Assert.Equal(1, Shop.Amount(106));
		Assert.Equal(Localization.Get("restore_ok_title"), Shop.Label(Shop.Root("GUI_SETTINGS"), "LabelTitle"));
	}

	[Fact]
	public void FreeRewardIsGrantedOncePerPeriod()
	{
		StartWith(0);
		Program.Click("Shop");
		Program.Click("Rewards");

		Program.Click("Reward(Clone)1");
		Program.Click("Reward(Clone)1");
		Assert.Equal(150, Shop.Coins);
		StartAgain();
		Program.Click("Shop");
		Program.Click("Rewards");
		Program.Click("Reward(Clone)1");

		Assert.Equal(150, Shop.Coins);
		Assert.Equal(1, Shop.Amount(100));
	}

	// The main menu's box is the reward of a video; a tap opens it, the next goes back.
	[Fact]
	public void MysteryBoxAfterItsVideoGivesOnePrize()
	{
		ConfigTests.CacheConfig(dataPath, ConfigTests.Config(3, 27, "\"third_party\": { \"sponsor_pay\": true }, "));
		StartWith(0);
		int[] before = Shop.Prizes();

		Program.Click("MysteryBox");
		Assert.True(Shown(Menu.GUI_MYSTERY_BOX));
		Program.Click("Box");

		int[] gained = Shop.Prizes().Zip(before, (a, b) => a - b).ToArray();
		Assert.Single(gained, g => g != 0);
		Assert.EndsWith("+" + gained.Max(), Shop.Label(Shop.Root("GUI_MYSTERY_BOX"), "RewardLabel"));
		Program.Click("Box");
		Assert.True(Shown(Menu.GUI_MAIN_MENU));
		Assert.Equal(gained, Shop.Prizes().Zip(before, (a, b) => a - b).ToArray());
	}

	// With videos off in the config the loading screen waits for one; closing it goes back.
	[Fact]
	public void MysteryBoxWithoutAVideoWaitsOnTheLoadingScreenUntilClosed()
	{
		StartWith(0);

		Program.Click("MysteryBox");
		Assert.True(Shown(Menu.GUI_LOADING_VIDEO));
		Program.Click("Close");

		Assert.True(Shown(Menu.GUI_MAIN_MENU));
		Assert.Equal(new[] { 0, 0, 0, 0 }, Shop.Prizes());
	}

	[Fact]
	public void SuperMysteryBoxBoughtWithBonbonsGivesAPrizeAndReturnsToTheShop()
	{
		StartWith(0, 15);
		Program.Click("Shop");

		Program.Click(Row("super_mystery_box") + "/ButtonPrice");
		Assert.True(Shown(Menu.GUI_SUPER_MISTERY_BOX));
		Program.Click("Box");

		Assert.Equal(0, Shop.Bonbons);
		Assert.Equal(3, Shop.Amount(83));
		Program.Click("Box");
		Assert.True(Shown(Menu.GUI_SHOP_BOOST));
	}

	// An object of that name is on screen.
	static bool Visible(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
	}

	// The name of the shop's row whose title shows this item, as `show` gives it.
	static string Row(string item)
	{
		return Shop.Root("GUI_SHOP_BOOST").GetComponentsInChildren<UILabel>().First(l => l.name == "LabelTitle" && l.text == Localization.Get(item)).transform.parent.name;
	}
}

// What the store and progress tests read: coins, saved amounts and the GUI screens on show.
static class Shop
{
	public static int Coins { get { return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_NORMAL); } }
	public static int Bonbons { get { return PlayerSaveGame.GetInstance().GetCoin(GlobalPurchaseManager.COIN_PREMIUM); } }

	public static void SetCoins(int coins, int bonbons = 0)
	{
		PlayerSaveGame.GetInstance().SetCoins(new Vector3(coins, bonbons, 0));
	}

	public static int Amount(int id)
	{
		return ((IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(id)).GetAmount();
	}

	// Coins and the three boosts, the prizes a mystery box or daily reward can give.
	public static int[] Prizes()
	{
		return new[] { Coins, Amount(83), Amount(84), Amount(85) };
	}

	// The GUI root on screen whose name starts so.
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
		return parent.GetComponentsInChildren<UILabel>(true).First(l => l.name == name).text;
	}
}
