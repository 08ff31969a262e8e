/*
 * Checks single game rules against the one running game that GameTest starts: the package
 * fallback, the free magnet at game start, scene disposal, banner limits, loading tips, purchase
 * tracking and the navigation list. All test classes share that game and run one at a time, so
 * tests that change shared state put it back, such as the last open package and the helper's
 * static field.
 */
using System.Reflection;
using Assets.Scripts.Shared;
using DLC;
using Game.UI;
using SmartLocalization;
using Soomla.Store;
using Store.Utils;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
	[Fact]
	public void LastOpenPackageFallsBackToJuicyFruitsForAMissingOrSpecialPackage()
	{
		// Each of these codes must read back as JuicyFruits: an unknown code and the three special
		// packages that the screen tests open on screens of their own.
		foreach (string code in new[] { "NoSuchPackage", "ImageOfTheDay", "MyImages", "Halloween" })
		{
			GameManager.LastOpenPackage = code;
			Assert.Equal("JuicyFruits", GameManager.LastOpenPackage);
		}
		// A regular package is kept as it is.
		GameManager.LastOpenPackage = "WildAnimals";
		Assert.Equal("WildAnimals", GameManager.LastOpenPackage);
		// Restores the default so that later tests reading the last package start from it.
		GameManager.LastOpenPackage = "JuicyFruits";
	}

	[Fact]
	public void StartGameGivesAFreeMagnetOnlyWithNoSaveAndNoMagnet()
	{
		// Takes all but one magnet, so the balance is exactly 1 whatever earlier tests left; with
		// 4 magnets, for example, 3 are taken.
		StoreInventory.TakeItem("puzzle.powerups.magnet", StoreHelper.CurrencyMagnetCount - 1);
		// Lemons has no save yet, but a magnet is in stock, so none is added and the count stays
		// 1.
		play("Lemons");
		Assert.Equal(1, StoreHelper.CurrencyMagnetCount);
		StoreInventory.TakeItem("puzzle.powerups.magnet", 1);
		// With no magnet left, Lemons now has a save from the first play, so nothing is given;
		// Apples has no save, so it gets the free magnet.
		play("Lemons");
		Assert.Equal(0, StoreHelper.CurrencyMagnetCount);
		play("Apples");
		Assert.Equal(1, StoreHelper.CurrencyMagnetCount);
	}

	/// <summary>
	/// Makes the named JuicyFruits picture the last used one, starts a game on it and returns to
	/// the menu, settling after each load so it finishes before the next step.
	/// </summary>
	static void play(string pictureName)
	{
		Content.LastUsed = Content.GetPictureSet("JuicyFruits").Pictures.Find(picture => picture.PictureName == pictureName);
		GameManager.StartGame(true);
		Program.Settle();
		Assets.Scripts.Shared.SceneManager.LoadSceneAsync(Assets.Scripts.Shared.SceneManager.MENU_SCENE);
		Program.Settle();
	}

	[Fact]
	public void LeavingASceneDisposesIt()
	{
		// Gives coins before the game scene loads; the load must store the current coin count
		// under coins_before_game at once, before any settling.
		StoreInventory.GiveItem("puzzle.currency.coin", 7);
		Assets.Scripts.Shared.SceneManager.LoadSceneAsync(Assets.Scripts.Shared.SceneManager.GAME_SCENE);
		// Right after the load call, and before Settle, no controller is on the navigation stack.
		Assert.Null(Top);
		Assert.Equal(StoreHelper.GetCurrencyCoinsCount(), SettingsManager.GetInt("coins_before_game", -1));
		Program.Settle();
		Assert.NotNull(Object.FindObjectOfType<Puzzle>());
		Assets.Scripts.Shared.SceneManager.LoadSceneAsync(Assets.Scripts.Shared.SceneManager.MENU_SCENE);
		// Loading the menu removes the Puzzle at once, without waiting for Settle.
		Assert.Null(Object.FindObjectOfType<Puzzle>());
		Program.Settle();
	}

	[Fact]
	public void BannerRequestLimitComesFromTheNetworksWeight()
	{
		// admob gives a limit of 7, and an unknown network gets 5.
		Assert.Equal(7, new BannerInfo("admob").RequestLimit);
		Assert.Equal(5, new BannerInfo("no-such-network").RequestLimit);
	}

	[Fact]
	public void LoadingTipsComeFromTheTipsFile()
	{
		// An empty tips file gives an empty tip.
		Assert.Equal(string.Empty, tipFrom(string.Empty));
		Assert.StartsWith("Tip: ", tipFrom(Resources.Load<TextAsset>("tips").text));
		// The line's key is looked up through the language manager, so the tip is its translated
		// text.
		Assert.Equal(LanguageManager.Instance.GetTextValue("LoadingTip2"), tipFrom("1 LoadingTip2."));
		// A trailing newline must not add an empty tip: after this file, twenty random picks all
		// return the LoadingTip2 text.
		tipFrom("1 LoadingTip2.\n");
		for (int i = 0; i < 20; i++)
			Assert.Equal(LanguageManager.Instance.GetTextValue("LoadingTip2"), LoadingTipsManager.GetRandomTip());
	}

	/// <summary>
	/// The object starts inactive so that tipsFile is set before the component's activation code
	/// runs; GetRandomTip is static and is read after this manager is activated.
	/// </summary>
	static string tipFrom(string tips)
	{
		GameObject go = new GameObject("Tips");
		go.SetActive(false);
		go.AddComponent<LoadingTipsManager>().tipsFile = new TextAsset { text = tips };
		go.SetActive(true);
		return LoadingTipsManager.GetRandomTip();
	}

	[Fact]
	public void PurchaseEventsReportCurrencyAndPriceAndNeedAHelper()
	{
		PurchaseWithMarket market = new PurchaseWithMarket { MarketItem = new MarketItem { MarketCurrencyCode = "EUR", Price = 2.5 } };
		// A market purchase reports its currency code and its price as revenue.
		Assert.Contains("trackRichEvent(af_purchase, af_currency=EUR af_revenue=2.5 af_quantity=1)", Logged(() => AppsFlyerHelper.TrackPurchaseEvent(market)));
		// A virtual-item purchase reports COIN as the currency and the amount as revenue.
		Assert.Contains("trackRichEvent(af_purchase, af_currency=COIN af_revenue=250 af_quantity=1)", Logged(() => AppsFlyerHelper.TrackPurchaseEvent(new PurchaseWithVirtualItem { Amount = 250 })));
		// Clears the private static Instance by reflection to check that nothing is tracked
		// without a helper, and puts the old value back before asserting so that a failed assert
		// cannot leave it null.
		FieldInfo instance = typeof(AppsFlyerHelper).GetField("Instance", BindingFlags.NonPublic | BindingFlags.Static);
		object helper = instance.GetValue(null);
		instance.SetValue(null, null);
		string log = Logged(() => AppsFlyerHelper.TrackPurchaseEvent(market));
		instance.SetValue(null, helper);
		Assert.DoesNotContain("trackRichEvent", log);
	}

	[Fact]
	public void NavigationListStopsAtItsEnds()
	{
		NavigationList<string> languages = new NavigationList<string>(new[] { "en", "ru" });
		// Moving back from the first item stays on en, and moving past ru stays on ru.
		Assert.Equal("en", languages.MovePrevious);
		Assert.Equal("ru", languages.MoveNext);
		Assert.Equal("ru", languages.MoveNext);
	}
}
