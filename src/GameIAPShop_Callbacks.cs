/*
 * Builds the in-game shop catalogue and applies the effect of each bought item to the static
 * Player state. FillShopItems creates IAPShopItem entries. Each entry's PurchaseCallback wraps one
 * of the Purchase methods, and its trailing number is what that method reads back from
 * customValInt1. Which entries appear depends on multiplayer state, map progress, reputation,
 * player level and Platform.noIAPshop. OnPurchasedItem runs an item's callback and then saves.
 * AddSkuFromOtherSource rebuilds the same list to find an item by SKU and then takes that same
 * path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameIAPShop_Callbacks : MonoBehaviour
{
	/// <summary>
	/// Icon materials set on the component, one of which FillShopItems attaches to each item;
	/// iconMap serves both the map items and premium towns.
	/// </summary>
	public Material iconGold;
	public Material iconShip;
	public Material iconMap;
	public Material iconLetter;
	public Material iconSkillPoint;
	public Material iconRepair;
	public Material iconBuildings;
	public Material iconRemoveAds;
	public Material iconGift;
	/// <summary>
	/// Prefixes matched by StripPrefixFromSku; the sale prefix itself begins with the plain prefix,
	/// which is why it is tested first there.
	/// </summary>
	[NonSerialized]
	public static string prefix = "sku_pirates_";
	[NonSerialized]
	public static string prefix_sale = "sku_pirates_sale_";
	[NonSerialized]
	public static string prefix_ship = "sku_pirates_ship_";
	/// <summary>
	/// The two premium SKUs are shared by the listing code and by PurchaseNonConsumable's exact
	/// string match, so both sides always compare the same text.
	/// </summary>
	[NonSerialized]
	public static string sku_pirates_premium_towns = "sku_pirates_premium_towns";
	[NonSerialized]
	public static string sku_pirates_premium_houses = "sku_pirates_premium_houses";
	/// <summary>
	/// Adapts an Action&lt;IAPShopItem&gt; to Boo.Lang.ICallable, so a shop item can hold any
	/// Purchase method as its purchaseItemCallback and OnPurchasedItem can invoke it generically.
	/// </summary>
	private class PurchaseCallback : Boo.Lang.ICallable
	{
		private readonly Action<IAPShopItem> action;
		public PurchaseCallback(Action<IAPShopItem> action)
		{
			this.action = action;
		}
		public object Call(object[] args)
		{
			// Expects the bought item as the first argument, which is what OnPurchasedItem passes;
			// any other type in args[0] makes the cast throw, and the call always returns null.
			action((IAPShopItem)args[0]);
			return null;
		}
	}
	/// <summary>
	/// Appends bare SKU and price-text entries without icons or callbacks, keeping whatever the
	/// list already holds. Gold and repair kits are listed in every mode; every other group only
	/// when neither MultiplayerSession.instance nor MultiplayerGame.instance is set.
	/// </summary>
	public virtual void FillAllIAPShopItems(List<IAPShopItem> items)
	{
		items.AddRange(new IAPShopItem[] { new IAPShopItem("sku_pirates_gold_500", "0.99$"), new IAPShopItem("sku_pirates_gold_1000", "1.49$/0.99$"), new IAPShopItem("sku_pirates_gold_2500", "1.99$"), new IAPShopItem("sku_pirates_gold_4000", "2.99$"), new IAPShopItem("sku_pirates_gold_20k", "7.99$") });
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			items.AddRange(new IAPShopItem[] { new IAPShopItem("sku_pirates_skill_point_2", "0.99$"), new IAPShopItem("sku_pirates_skill_point_5", "1.99$"), new IAPShopItem("sku_pirates_skill_point_9", "2.99$") });
		}
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			items.AddRange(new IAPShopItem[] { new IAPShopItem("sku_pirates_ship_281", "0.99$"), new IAPShopItem("sku_pirates_ship_481", "0.99$"), new IAPShopItem("sku_pirates_ship_681", "1.49$/1.99$"), new IAPShopItem("sku_pirates_ship_781", "1.49$/1.99$"), new IAPShopItem("sku_pirates_ship_881", "1.99$"), new IAPShopItem("sku_pirates_ship_981", "1.99$"), new IAPShopItem("sku_pirates_ship_1181", "2.49$/2.99$"), new IAPShopItem("sku_pirates_ship_1281", "2.99$"), new IAPShopItem("sku_pirates_ship_1282", "3.49$/3.99$"), new IAPShopItem("sku_pirates_ship_1283", "3.49$/3.99$"), new IAPShopItem("sku_pirates_ship_1701", "0.99$") });
		}
		items.AddRange(new IAPShopItem[] { new IAPShopItem("sku_pirates_repair_kit_3", "0.99$"), new IAPShopItem("sku_pirates_repair_kit_6", "1.49$/1.99$"), new IAPShopItem("sku_pirates_repair_kit_9", "1.99$/2.99$") });
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			items.AddRange(new IAPShopItem[] { new IAPShopItem("sku_pirates_big_pack_1", "3.99$"), new IAPShopItem("sku_pirates_big_pack_2", "5.99$") });
		}
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			items.AddRange(new IAPShopItem[] { new IAPShopItem(false, "sku_pirates_all_maps", "1.49$/1.99$"), new IAPShopItem(false, sku_pirates_premium_towns, "0.99$"), new IAPShopItem(false, sku_pirates_premium_houses, "1.49$/1.99$") });
		}
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			items.AddRange(new IAPShopItem[] { new IAPShopItem(false, "sku_pirates_remove_ads", "1.49$/1.99$") });
		}
	}
	/// <summary>
	/// Appends the shop entries in display order, which is also the order AddSkuFromOtherSource
	/// searches. Each Purchase method reads back the trailing constructor number: an amount, a ship
	/// id, a map number or a party number.
	/// </summary>
	public virtual void FillShopItems(List<IAPShopItem> items)
	{
		// The free gold for a watched video (GameIAPShop.OnClickBuy shows it, RewardVideoAdWatchedCallback pays).
		items.Add(new IAPShopItem(IAPItemType.FreeWatchRewardVideoAd, true, "sku_pirates_free_gold", "0", iconGold, null, 0));
		// The free daily reward, paid through DailyReward.ConsumeDailyReward (GameIAPShop.OnClickBuy).
		items.Add(new IAPShopItem(IAPItemType.FreeDailyReward, false, "sku_pirates_daily_reward", "0", iconGold, null, 0));
		// At most one map is offered, the one after Player.maxMap. For example, maxMap 2 lists
		// only sku_pirates_map_3 at 1000 gold with value 3, and buying it makes PurchaseMap set
		// maxMap to 3. At any maxMap outside 0–10, no map entry is added.
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			if (Player.maxMap == 0)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_1", "300", iconMap, new PurchaseCallback(PurchaseMap), 1));
			}
			if (Player.maxMap == 1)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_2", "500", iconMap, new PurchaseCallback(PurchaseMap), 2));
			}
			if (Player.maxMap == 2)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_3", "1000", iconMap, new PurchaseCallback(PurchaseMap), 3));
			}
			if (Player.maxMap == 3)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_4", "1500", iconMap, new PurchaseCallback(PurchaseMap), 4));
			}
			if (Player.maxMap == 4)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_5", "2000", iconMap, new PurchaseCallback(PurchaseMap), 5));
			}
			if (Player.maxMap == 5)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_6", "3500", iconMap, new PurchaseCallback(PurchaseMap), 6));
			}
			if (Player.maxMap == 6)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_7", "5000", iconMap, new PurchaseCallback(PurchaseMap), 7));
			}
			if (Player.maxMap == 7)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_8", "7000", iconMap, new PurchaseCallback(PurchaseMap), 8));
			}
			if (Player.maxMap == 8)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_9", "9000", iconMap, new PurchaseCallback(PurchaseMap), 9));
			}
			if (Player.maxMap == 9)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_10", "12000", iconMap, new PurchaseCallback(PurchaseMap), 10));
			}
			if (Player.maxMap == 10)
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_map_11", "15000", iconMap, new PurchaseCallback(PurchaseMap), 11));
			}
		}
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			// One letter is listed for each party whose reputation is below sailor. PurchaseParole
			// casts the trailing 1–5 straight to eParty, so these numbers are read as eParty
			// values.
			if (!(Player.GetReputation(eParty.british) >= Reputation.sailor))
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_parole_1", "2000", iconLetter, new PurchaseCallback(PurchaseParole), 1));
			}
			if (!(Player.GetReputation(eParty.spain) >= Reputation.sailor))
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_parole_2", "2000", iconLetter, new PurchaseCallback(PurchaseParole), 2));
			}
			if (!(Player.GetReputation(eParty.french) >= Reputation.sailor))
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_parole_3", "2000", iconLetter, new PurchaseCallback(PurchaseParole), 3));
			}
			if (!(Player.GetReputation(eParty.denmark) >= Reputation.sailor))
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_parole_4", "2000", iconLetter, new PurchaseCallback(PurchaseParole), 4));
			}
			if (!(Player.GetReputation(eParty.netherland) >= Reputation.sailor))
			{
				items.Add(new IAPShopItem(IAPItemType.GoldPrice, false, "sku_pirates_parole_5", "2000", iconLetter, new PurchaseCallback(PurchaseParole), 5));
			}
		}
		// Remove-ads is listed only while ads are active and not yet removed. With
		// Platform.noIAPshop, its price text becomes a gold amount, like the other InAppPurchase
		// entries below.
		if (!MultiplayerSession.instance && !MultiplayerGame.instance && !Player.special.HasRemovedAds() && GameAdsController.AdsAreActive())
		{
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, false, "sku_pirates_remove_ads", !Platform.noIAPshop ? "1.49$/1.99$" : "1500", iconRemoveAds, new PurchaseCallback(PurchaseNonConsumable), 1));
		}
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			if (!Player.special.HasPremiumTowns())
			{
				items.Add(new IAPShopItem(IAPItemType.InAppPurchase, false, sku_pirates_premium_towns, !Platform.noIAPshop ? "0.99$" : "1000", iconMap, new PurchaseCallback(PurchaseNonConsumable), 1));
			}
			if (!Player.special.HasPremiumHouses())
			{
				items.Add(new IAPShopItem(IAPItemType.InAppPurchase, false, sku_pirates_premium_houses, !Platform.noIAPshop ? "1.49$/1.99$" : "1500", iconBuildings, new PurchaseCallback(PurchaseNonConsumable), 1));
			}
		}
		// Real-money gold packs exist only with an IAP shop, and the player level picks the
		// smallest or largest pack. A level 3 player sees 500, 1000, 2500 and 4000; a level 5
		// player sees 1000, 2500, 4000 and 20000.
		if (!Platform.noIAPshop)
		{
			if (Player.GetLevel() < 5)
			{
				items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_gold_500", "0.99$", iconGold, new PurchaseCallback(PurchaseGold), 500));
			}
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_gold_1000", "1.49$/1.99$", iconGold, new PurchaseCallback(PurchaseGold), 1000));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_gold_2500", "1.99$", iconGold, new PurchaseCallback(PurchaseGold), 2500));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_gold_4000", "2.99$", iconGold, new PurchaseCallback(PurchaseGold), 4000));
			if (Player.GetLevel() >= 5)
			{
				items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_gold_20k", "7.99$", iconGold, new PurchaseCallback(PurchaseGold), 20000));
			}
		}
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_skill_point_2", !Platform.noIAPshop ? "0.99$" : "1500", iconSkillPoint, new PurchaseCallback(PurchaseSkillPoint), 2));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_skill_point_5", !Platform.noIAPshop ? "1.99$" : "3000", iconSkillPoint, new PurchaseCallback(PurchaseSkillPoint), 5));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_skill_point_9", !Platform.noIAPshop ? "2.99$" : "5000", iconSkillPoint, new PurchaseCallback(PurchaseSkillPoint), 9));
		}
		// Repair kits are listed in every mode, multiplayer included, with 6 or 9 kits as the
		// value.
		items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_repair_kit_6", !Platform.noIAPshop ? "1.49$/1.99$" : "1500", iconRepair, new PurchaseCallback(PurchaseRepairKit), 6));
		items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_repair_kit_9", !Platform.noIAPshop ? "1.99$/2.99$" : "2000", iconRepair, new PurchaseCallback(PurchaseRepairKit), 9));
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_big_pack_1", !Platform.noIAPshop ? "3.99$" : "4000", iconGift, new PurchaseCallback(PurchaseGiftPack), 1));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_big_pack_2", !Platform.noIAPshop ? "5.99$" : "6000", iconGift, new PurchaseCallback(PurchaseGiftPack), 2));
		}
		if (!MultiplayerSession.instance && !MultiplayerGame.instance)
		{
			// The trailing number is the ship id that PurchaseShip looks up in ShipData before
			// creating the ship.
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_281", !Platform.noIAPshop ? "0.99$" : "1000", iconShip, new PurchaseCallback(PurchaseShip), 281));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_481", !Platform.noIAPshop ? "0.99$" : "1000", iconShip, new PurchaseCallback(PurchaseShip), 481));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_681", !Platform.noIAPshop ? "1.49$/1.99$" : "1500", iconShip, new PurchaseCallback(PurchaseShip), 681));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_781", !Platform.noIAPshop ? "1.49$/1.99$" : "1500", iconShip, new PurchaseCallback(PurchaseShip), 781));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_1701", !Platform.noIAPshop ? "0.99$" : "1000", iconShip, new PurchaseCallback(PurchaseShip), 1701));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_881", !Platform.noIAPshop ? "1.99$" : "2000", iconShip, new PurchaseCallback(PurchaseShip), 881));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_981", !Platform.noIAPshop ? "1.99$" : "2000", iconShip, new PurchaseCallback(PurchaseShip), 981));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_1181", !Platform.noIAPshop ? "2.49$/2.99$" : "2500", iconShip, new PurchaseCallback(PurchaseShip), 1181));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_1281", !Platform.noIAPshop ? "2.99$" : "3000", iconShip, new PurchaseCallback(PurchaseShip), 1281));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_1282", !Platform.noIAPshop ? "3.49$/3.99$" : "3000", iconShip, new PurchaseCallback(PurchaseShip), 1282));
			items.Add(new IAPShopItem(IAPItemType.InAppPurchase, true, "sku_pirates_ship_1283", !Platform.noIAPshop ? "3.49$/3.99$" : "3000", iconShip, new PurchaseCallback(PurchaseShip), 1283));
		}
		// Without an IAP shop, every remaining real-money entry is turned into a gold-price entry,
		// matching the gold amounts already chosen as price texts above. This loop runs after all
		// additions, so it reaches entries from every earlier block.
		if (Platform.noIAPshop)
		{
			for (var i = 0; i < items.Count; ++i)
			{
				if (items[i].type == IAPItemType.InAppPurchase)
				{
					items[i].type = IAPItemType.GoldPrice;
				}
			}
		}
	}
	/// <summary>
	/// Pack 1 gives 8 repair kits, 3 skill points and 1000 gold; pack 2 gives 15 kits, 6 points and
	/// 3000 gold. Both also unlock premium towns, and any other value grants nothing.
	/// </summary>
	public virtual void PurchaseGiftPack(IAPShopItem item)
	{
		if (item.customValInt1 == 1)
		{
			Player.special.AddRepairKit(8);
			Player.AddSkillPoints(3);
			Player.AddGold(1000);
			Player.special.SetPremiumTowns();
		}
		if (item.customValInt1 == 2)
		{
			Player.special.AddRepairKit(15);
			Player.AddSkillPoints(6);
			Player.AddGold(3000);
			Player.special.SetPremiumTowns();
		}
	}
	public virtual void PurchaseGold(IAPShopItem item)
	{
		// The pack size is the amount: the 2500 entry adds exactly 2500 gold.
		var val = item.customValInt1;
		Player.AddGold(val);
	}
	public virtual void PurchaseShip(IAPShopItem item)
	{
		var betterShip = item.customValInt1;
		// Grants the ship only if ShipData.Get returns an entry whose id equals the requested id.
		// Otherwise the purchase is logged to both consoles and nothing is created, though
		// OnPurchasedItem still saves afterwards.
		if (!ShipData.Get(betterShip) || ShipData.Get(betterShip).id != betterShip)
		{
			DevConsole.Log("IAP: Not found ship " + betterShip + " bought as " + item.sku);
			Debug.LogError("IAP: Not found ship " + betterShip + " bought as " + item.sku);
		}
		else
		{
			Player.CreateBoughtShip(betterShip);
		}
	}
	public virtual void PurchaseRepairKit(IAPShopItem item)
	{
		Player.special.AddRepairKit(item.customValInt1);
	}
	public virtual void PurchaseMap(IAPShopItem item)
	{
		var mapId = item.customValInt1;
		// Only raises the unlocked map count; buying a lower map leaves maxMap unchanged.
		if (Player.maxMap < mapId)
		{
			Player.maxMap = mapId;
		}
	}
	public virtual void PurchaseParole(IAPShopItem item)
	{
		var party = (eParty)item.customValInt1;
		Player.ClearReputation(party);
	}
	public virtual void PurchaseSkillPoint(IAPShopItem item)
	{
		Player.AddSkillPoints(item.customValInt1);
	}
	/// <summary>
	/// Removes the sale prefix or else the plain prefix. For example, "sku_pirates_sale_gold_500"
	/// gives "gold_500". Testing the plain prefix first would instead leave "sale_gold_500", and a
	/// SKU with neither prefix is returned unchanged.
	/// </summary>
	public virtual string StripPrefixFromSku(string _sku)
	{
		string foundSKU = _sku;
		if (foundSKU.StartsWith(prefix_sale))
		{
			foundSKU = foundSKU.Substring(prefix_sale.Length);
		}
		else if (foundSKU.StartsWith(prefix))
		{
			foundSKU = foundSKU.Substring(prefix.Length);
		}
		return foundSKU;
	}
	/// <summary>
	/// Runs the item's callback and, in multiplayer, the Player after-transaction hook, then always
	/// saves. Entries with a null callback, such as the free gold and daily reward, still reach the
	/// save.
	/// </summary>
	public virtual void OnPurchasedItem(IAPShopItem item)
	{
		DevConsole.Log("IAP: callback OnPurchasedItem " + item.sku);
		var foundSKU = StripPrefixFromSku(item.sku);
		if (item.purchaseItemCallback != null)
		{
			item.purchaseItemCallback.Call(new object[] { item });
			if (MultiplayerSession.instance || MultiplayerGame.instance)
			{
				Player.AfterTransationInMultiplayerShop();
			}
		}
		Player.SaveAfterBoughtPaidSku();
	}
	/// <summary>
	/// Gold from a reward arrives without a shop item, so it is added and saved directly.
	/// </summary>
	public virtual void OnAddGoldReward(int val)
	{
		DevConsole.Log("IAP: callback OnAddGoldReward " + val);
		Player.AddGold(val);
		Player.SaveAfterBoughtPaidSku();
	}
	/// <summary>
	/// Matches the bought SKU by exact, case-sensitive comparison; an SKU matching none of the four
	/// branches changes nothing.
	/// </summary>
	public virtual void PurchaseNonConsumable(IAPShopItem item)
	{
		if (item.sku == "sku_pirates_all_maps")
		{
			Player.maxMap = 7;
		}
		else if (item.sku == sku_pirates_premium_towns)
		{
			Player.special.SetPremiumTowns();
		}
		else if (item.sku == sku_pirates_premium_houses)
		{
			Player.special.SetPremiumHouses();
		}
		else if (item.sku == "sku_pirates_remove_ads")
		{
			Player.special.SetRemovedAds();
		}
	}
	/// <summary>
	/// Rebuilds the list from the current player state, so an SKU whose entry is hidden right now
	/// is only logged as not found. Examples are remove-ads once bought, a map other than the next
	/// one, or the multiplayer-gated groups during multiplayer.
	/// </summary>
	public virtual void AddSkuFromOtherSource(string sku)
	{
		DevConsole.Log("IAP: AddSkuFromOtherSource " + sku);
		var items = new List<IAPShopItem>();
		FillShopItems(items);
		IAPShopItem item = null;
		for (var i = 0; i < items.Count; ++i)
		{
			// The first entry whose sku or salesku equals the given SKU, ignoring case, wins.
			if (String.Equals(items[i].sku, sku, System.StringComparison.OrdinalIgnoreCase) || String.Equals(items[i].salesku, sku, System.StringComparison.OrdinalIgnoreCase))
			{
				item = items[i];
				break;
			}
		}
		if (item == null)
		{
			DevConsole.Log("IAP: AddSkuFromOtherSource - not found " + sku);
		}
		else
		{
			OnPurchasedItem(item);
		}
	}
}
