using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The in-app shop (GameIAPShop, _Callbacks, _Tooltip) and the ads (GameAdsController, GameAdsBannerOff).
public class ShopTests
{
	// The shop's statics live as long as the app: a test that needs a new app run clears them.
	static void NewAppRun(Type t, string flag)
	{
		t.GetField(flag, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	static IAPItemObject Item(string sku) { return TestGame.Get<GameIAPShop>().FindSkuItem(sku); }

	[Fact]
	public void ShopInPortListsItemsWithStorePricesSellsForGoldAndTheStoreAnswersUnpaid()
	{
		TestGame.Resume("sea", () => { Player.maxMap = 2; Player.AddReputation(eParty.spain, -1); });
		Assert.True(Player.IsInBaseOrTown());
		// The store is opened on a German phone (a new install): its prices are still read right.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		NewAppRun(typeof(GameIAPShop), "reignInitialized");
		try { TestGame.Steps("GameIAPShop.HideDescription"); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		string list = TestGame.Texts();
		// The next map only, a pardon where the reputation is low, store prices, no remove-ads on the first day.
		Assert.Contains("Sea map 3", list);
		Assert.DoesNotContain("Sea map 2", list);
		Assert.Contains("Pardon: Spain", list);
		Assert.DoesNotContain("Pardon: England", list);
		Assert.Equal("$1.49", Item("sku_pirates_gold_1000").price.text);
		Assert.Equal("1000", Item("sku_pirates_map_3").priceGold.text);
		Assert.Null(Item("sku_pirates_remove_ads"));

		// A ship item shows its ship's description, then hides it.
		TestGame.Steps("GameIAPShop.OnShowDescription=sku_pirates_ship_281");
		GameIAPShop shop = TestGame.Get<GameIAPShop>();
		Assert.True(shop.descriptionShip.group.activeSelf);
		Assert.Equal("Sea Hawk", shop.descriptionShip.name.text);
		Assert.EndsWith(" kn", shop.descriptionShip.speed.text);
		TestGame.Steps("GameIAPShop.OnHideDescription");
		Assert.False(shop.descriptionShip.group.activeSelf);
		TestGame.Steps("GameIAPShop.OnShowDescription=sku_pirates_map_3");
		Assert.True(shop.description.group.activeSelf);
		Assert.Equal("Opens sea area 3.", shop.description.descr.text);

		// Too little gold buys nothing; enough buys the map for its gold and the next one is offered.
		Player.AddGold(-1);
		TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_map_3");
		Assert.Equal(999, Player.GetGold());
		Assert.Equal(2, Player.maxMap);
		Player.AddGold(501);
		TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_map_3");
		Assert.Equal(500, Player.GetGold());
		Assert.Equal(3, Player.maxMap);
		Assert.Contains("Sea map 4", TestGame.Texts());

		// Real money goes to the store, which answers unpaid; a restore finds nothing.
		TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_gold_1000", "GameIAPShop.OnClickBuy=sku_pirates_premium_towns", "GameIAPShop.OnManualRestore");
		Assert.Contains("IAP: ReignBuyAppCallback: sku_pirates_gold_1000\n Success: False", TestGame.Log());
		Assert.Equal(500, Player.GetGold());
		Assert.False(Player.special.HasPremiumTowns());
		Assert.False(shop.IsRequestingPurchase());
		// Only a paid answer grants.
		Reign.InAppPurchaseManager.TestAnswerPaid = true;
		try { TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_gold_1000"); }
		finally { Reign.InAppPurchaseManager.TestAnswerPaid = false; }
		Assert.Equal(1500, Player.GetGold());
	}

	[Fact]
	public void SalesComeEvery3DaysOrEvery7AfterAPurchase()
	{
		// Each case a new app run that opens the shop, with the last sale and purchase that many days ago.
		bool Sale(int lastSale, int lastPurchase)
		{
			TestGame.Resume("sea", () =>
			{
				PlayerPrefs.SetString("IAP_LastSaleDate", DateTime.Now.AddDays(-lastSale).ToString("s"));
				if (lastPurchase >= 0) PlayerPrefs.SetString("IAP_LastPurchaseDate", DateTime.Now.AddDays(-lastPurchase).ToString("s"));
			});
			NewAppRun(typeof(GameIAPShop), "checkSaleInitialized");
			TestGame.Steps("GameIAPShop.HideDescription");
			IAPItemObject sale = Item("sku_pirates_sale_gold_1000"), normal = Item("sku_pirates_gold_1000");
			Assert.True((sale == null) != (normal == null));
			if (sale == null) { Assert.False(normal.saletext.activeSelf); return false; }
			// The sale sku at the store's sale price, marked as a sale.
			Assert.Equal("$0.99", sale.price.text);
			Assert.True(sale.saletext.activeSelf);
			return true;
		}
		try
		{
			Assert.False(Sale(2, -1));
			Assert.True(Sale(3, -1));
			Assert.False(Sale(6, 6));
			Assert.True(Sale(7, 8));
			// A sale lasts its day.
			Assert.True(Sale(0, 1));
		}
		finally { NewAppRun(typeof(GameIAPShop), "checkSaleInitialized"); }
	}

	[Fact]
	public void TooltipBlinksFreeGoldWhileAVideoCanBeWatched()
	{
		// Whether the free-gold hint of the menu's shop button turns on and off during those frames.
		bool Blinks(int frames)
		{
			GameObject hint = TestGame.Get<GameIAPShop_Tooltip>().freeGoldTooltipItem;
			bool on = false, off = false;
			for (int i = 0; i < frames; i++) { EngineHost.Frame(); if (hint.activeSelf) on = true; else off = true; }
			return on && off;
		}
		// The install day has no daily reward: a video just watched leaves nothing free.
		NewAppRun(typeof(DailyReward), "haveDailyReward");
		TestGame.Resume("shipyard", () => GameIAPShop.SetAdvertisementRewardLastWatchTime(DateTime.Now.ToString("s")));
		Assert.False(Blinks(400));
		TestGame.Resume("shipyard", () => GameIAPShop.SetAdvertisementRewardLastWatchTime(DateTime.Now.AddMinutes(-31).ToString("s")));
		Assert.True(Blinks(400));
	}

	// The day after the ads' first start, when they are active.
	static void SecondDay() { ObscuredPrefs.SetString("Ads_FirstTime", DateTime.Now.AddDays(-1).ToString("s")); }

	[Fact]
	public void BannerHidesWhileTheShopIsOpenAndAWatchedVideoPaysItsGold()
	{
		TestGame.Resume("shipyard", SecondDay);
		TestGame.Steps("frames=150");
		Assert.True(GameAdsController.AdsAreActive());
		Assert.Contains("Ads: -> adReignBanner1.Visible = true", TestGame.Log());
		int gold = Player.GetGold();
		EngineHost.Log.Clear();
		TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_free_gold");
		string log = TestGame.Log();
		Assert.True(log.IndexOf("Ads: OnEnterBannerOff") < log.IndexOf("Ads: -> adReignBanner1.Visible = false"));
		Assert.Contains("IAP: RewardVideoAdWatchedCallback sku_pirates_free_gold", log);
		Assert.Equal(gold + 200, Player.GetGold());
		// The next video only after the configured minutes.
		IAPItemObject video = Item("sku_pirates_free_gold");
		Assert.False(video.button.activeSelf);
		Assert.True(video.buttondisabled.activeSelf);
		EngineHost.Log.Clear();
		TestGame.Steps("GameIAPShop.OnClickClose");
		Assert.False(TestGame.Get<GameIAPShop>().gameObject.activeInHierarchy);
		Assert.Contains("Ads: -> adReignBanner1.Visible = true", TestGame.Log());
	}

	// A new app run in base 0 on that day of the ads (their first start that many days ago); before, it puts to
	// sea and after that many frames of fast time docks back there. Whether an interstitial came between the trips.
	static bool TripAd(int adsDay, int frames, Action before = null)
	{
		TestGame.Resume("sea", () => { if (adsDay > 0) SecondDay(); });
		before?.Invoke();
		TestGame.Steps("Map.SetSail", "TimeManager.ChangeTime", "frames=" + frames);
		TestGame.SailTo(0);
		EngineHost.Log.Clear();
		TestGame.Steps("Window_OpenWorldLocations.SetSail");
		Assert.False(Player.openWorld);
		return TestGame.Log().Contains("Ads: ShowFullScreen");
	}

	[Fact]
	public void InterstitialBetweenTripsNotOnTheFirstDayNorTooSoonNorOnceAdsAreRemoved()
	{
		// 2100 frames of 4.5 times fast time pass the configured 5 minutes.
		Assert.False(TripAd(0, 2100));
		Assert.False(TripAd(1, 0));
		Assert.True(TripAd(1, 2100));
		try
		{
			Assert.False(TripAd(1, 2100, () =>
			{
				TestGame.Steps("GameIAPShop.HideDescription");
				Assert.NotNull(Item("sku_pirates_remove_ads"));
				Reign.InAppPurchaseManager.TestAnswerPaid = true;
				TestGame.Steps("GameIAPShop.OnClickBuy=sku_pirates_remove_ads");
				Reign.InAppPurchaseManager.TestAnswerPaid = false;
				Assert.True(Player.special.HasRemovedAds());
				Assert.False(GameAdsController.AdsAreActive());
				Assert.Null(Item("sku_pirates_remove_ads"));
				TestGame.Steps("GameIAPShop.OnClickClose");
			}));
		}
		finally
		{
			// The next shop opens the store anew (a new install), so this purchase stays out of other tests.
			Reign.InAppPurchaseManager.TestAnswerPaid = false;
			NewAppRun(typeof(GameIAPShop), "reignInitialized");
		}
	}
}
