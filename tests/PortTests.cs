/*
 * xUnit facts for the port windows of the sea scene. The Port helper resumes a save at a chosen
 * area with an exact gold amount; each test then drives a window through TestGame.Steps, or
 * through SendMessage("Click") on a button so that the button's enabled state is respected. The
 * assertions read Player gold, manifest, hold and building state, together with the window texts.
 * Buying ships, maps, crew, repairs and buildings are each checked for their cost, for their
 * limits, and for doing nothing when gold, cargo or kits are short.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The port windows of the sea scene in a base or town.
public class PortTests
{
	// A saved game in that port with that gold, gone on from as the example does without --new.
	static void Port(int area, int gold)
	{
		// Adds the difference, so the gold ends at the target whatever the save held; for example,
		// 1000 on a save with 1000 adds 0.
		TestGame.Resume("sea", () => { Player.area = area; Player.AddGold(gold - Player.GetGold()); });
	}

	/// <summary>
	/// Building manifests also sit in Player.manifest, so only ships are counted.
	/// </summary>
	static int Ships() { return Player.manifest.Count(m => m.IsShip()); }

	[Fact]
	public void BuyShipInATownTakesThePriceAndButtonsFollowTheGold()
	{
		Port(100, 1000);
		Assert.True(Player.IsInTown());
		TestGame.Steps("Ship_UI_BuyShip.UpdateDescriptions");
		Ship_UI_BuyShip w = TestGame.Get<Ship_UI_BuyShip>();
		int[] price = w.textPrice.Select(t => int.Parse(t.text)).ToArray();
		Assert.Equal(3, w.shipSlot.Count(s => s.activeSelf));
		for (int i = 0; i < 3; i++)
		{
			Assert.NotEqual("", w.textName[i].text);
			// A buy button is enabled exactly when its price is at most the 1000 gold.
			Assert.Equal(price[i] <= 1000, w.buttonBuy[i].GetComponent<MUI_Button>().buttonEnabled);
		}
		// Too little gold: the disabled button does nothing.
		int dear = System.Array.FindIndex(price, p => p > 1000), cheap = System.Array.FindIndex(price, p => p <= 1000);
		// The offer must hold one ship above 1000 and one within it, otherwise the rest of the
		// test checks nothing.
		Assert.True(dear >= 0 && cheap >= 0);
		// Clicking a disabled button leaves the gold, the fleet and the slot as they were.
		w.buttonBuy[dear].SendMessage("Click");
		Assert.Equal(1000, Player.GetGold());
		Assert.Equal(1, Ships());
		Assert.True(w.shipSlot[dear].activeSelf);

		string name = w.textName[cheap].text;
		// The argument is the slot index; buying also closes the window.
		TestGame.Steps("Ship_UI_BuyShip.OnBuyShip=" + cheap);
		Assert.Equal(1000 - price[cheap], Player.GetGold());
		Assert.Equal(2, Ships());
		Manifest bought = Player.manifest.Last();
		Assert.Equal(name, bought.myName);
		Assert.Equal(100, bought.area);
		Assert.False(w.gameObject.activeSelf);
		// Reopened: the same offer without the bought ship, every button off for the gold left.
		TestGame.Steps("Ship_UI_BuyShip.UpdateDescriptions");
		Assert.False(w.shipSlot[cheap].activeSelf);
		Assert.All(w.buttonBuy.Where(b => b.activeInHierarchy), b => Assert.False(b.GetComponent<MUI_Button>().buttonEnabled));
	}

	[Fact]
	public void BuyMapOpensTheNextMapForItsPrice()
	{
		Port(0, 1000);
		// lastPort is static and outlives a test, so it is reset before buying; afterwards the
		// same port refuses, as the status text shows.
		Ship_UI_BuyMap.lastPort = -1;
		TestGame.Steps("Ship_UI_BuyMap.BuyMap");
		Assert.Equal(1, Player.maxMap);
		// The map costs 200: 1000 becomes 800.
		Assert.Equal(800, Player.GetGold());
		Ship_UI_BuyMap w = TestGame.Get<Ship_UI_BuyMap>();
		Assert.Equal(Trl.Get("tCantBuyMapInThisPort"), w.status.text);
		Assert.False(w.button[0].activeSelf);
	}

	[Fact]
	public void CrewIsHiredUpToTheLimitAndTheGoldAndDismissed()
	{
		Port(0, 1000);
		Manifest m = ShipControl.GetShip().manifest;
		int full = ShipData.GetCrew(m);
		// Dismissing is free: gold stays 1000. Hiring 5 then takes the crew back only to full, and
		// 3 hires are paid.
		TestGame.Steps("Window_Crew.AddCrew=-3");
		Assert.Equal(full - 3, m.crew);
		Window_Crew w = TestGame.Get<Window_Crew>();
		Assert.Contains(": " + (full - 3) + "/" + full, w.text.text);
		TestGame.Steps("Window_Crew.AddCrew=5");
		Assert.Equal(full, m.crew);
		Assert.Equal(1000 - 3 * Cargo.crewHirePrice, Player.GetGold());
		Assert.Contains(": " + full + "/" + full, w.text.text);
		// The gold limits the hire.
		Player.AddGold(-Player.GetGold() + 2 * Cargo.crewHirePrice + 1);
		TestGame.Steps("Window_Crew.AddCrew=-5", "Window_Crew.AddCrew=5");
		Assert.Equal(full - 3, m.crew);
		Assert.Equal(1, Player.GetGold());
	}

	[Fact]
	public void RepairKitRepairsFromWoodAndClothMountsCannonsAndUsesKits()
	{
		Port(0, 1000);
		foreach (eUpg u in new[] { eUpg.repairHull, eUpg.repairSail, eUpg.mountCannon }) Player.upgrade.Add((int)u);
		Ship ship = ShipControl.GetShip();
		CargoHold hold = ship.manifest.hold;
		hold.Add(eCargo.wood, 2);
		hold.Add(eCargo.sailCloth, 1);
		hold.Add(eCargo.cannon, 1);
		// A shot into the left hull and one into the back sails; a cannon lost.
		CannonBall_Fort.hitDir = ship.transform.right;
		ship.Hit(10, hpType.hull, eParty.pirate1);
		CannonBall_Fort.hitPos = ship.transform.TransformPoint(new Vector3(0, 5, -5));
		ship.Hit(10, hpType.sail, eParty.pirate1);
		int guns = ship.GetGunsTotalCount();
		ship.RemoveOneCannon();
		float hull = ship.HullCondition(false), sail = ship.SailConditionBack();
		Assert.True(hull < 1 && sail < 1 && ship.HullCondition(true) == 1);

		// Each repair uses one unit: wood goes from 2 to 1, cloth from 1 to 0, and the cannon goes
		// back onto its mount.
		TestGame.Steps("Window_RepairKit.RepairHull", "Window_RepairKit.RepairSail", "Window_RepairKit.MountCannon");
		Assert.True(ship.HullCondition(false) > hull);
		Assert.True(ship.SailConditionBack() > sail);
		Assert.Equal(1, hold.GetCount(eCargo.wood));
		Assert.Equal(0, hold.GetCount(eCargo.sailCloth));
		Assert.Equal(0, hold.GetCount(eCargo.cannon));
		Assert.Equal(guns, ship.GetGunsTotalCount());
		Window_RepairKit w = TestGame.Get<Window_RepairKit>();
		Assert.Equal("1", w.text[0].text);
		Assert.Equal(Trl.Get("tRepairsWood"), w.text[1].text);
		Assert.Equal("0", w.text[2].text);
		// A second cloth repair has no cloth: nothing changes.
		sail = ship.SailConditionBack();
		TestGame.Steps("Window_RepairKit.RepairSail");
		Assert.Equal(sail, ship.SailConditionBack());

		int kits = Player.special.GetRepairKitCount();
		// One kit brings both hull and sails back to 1.
		TestGame.Steps("Window_RepairKit.RepairNow");
		Assert.Equal(1f, ship.HullCondition(false));
		Assert.Equal(1f, ship.SailConditionBack());
		Assert.Equal(kits - 1, Player.special.GetRepairKitCount());
		Assert.Equal((kits - 1).ToString(), w.text[6].text);
		// Undamaged, a kit is kept.
		TestGame.Steps("Window_RepairKit.RepairNow");
		Assert.Equal(kits - 1, Player.special.GetRepairKitCount());
	}

	[Fact]
	public void RepairKitKeepsTheMultiplayerLimits()
	{
		Port(0, 1000);
		Player.upgrade.Add((int)eUpg.repairHull);
		Ship ship = ShipControl.GetShip();
		ship.manifest.hold.Add(eCargo.wood, 1);
		CannonBall_Fort.hitDir = -ship.transform.right;
		ship.Hit(10, hpType.hull, eParty.pirate1);
		float hull = ship.HullCondition(true);
		int kits = Player.special.GetRepairKitCount();
		// A live MultiplayerGame turns on the match limits; it is destroyed, and a frame is run,
		// at the end.
		GameObject mp = new GameObject("MultiplayerGame");
		mp.AddComponent<MultiplayerGame>();
		// At the limit, both the wood repair and the kit repair are refused, and the wood and the
		// kit are kept.
		ship.usedWoodCraft = MultiplayerConfig.maxUsedRepairWoodCraft;
		TestGame.Steps("Window_RepairKit.RepairHull", "Window_RepairKit.RepairNow");
		Window_RepairKit w = TestGame.Get<Window_RepairKit>();
		Assert.Equal(Trl.GetFormat("tRepairsWoodUsedLimitInMultiplayerGame", MultiplayerConfig.maxUsedRepairWoodCraft.ToString()), w.text[1].text);
		Assert.Equal(hull, ship.HullCondition(true));
		Assert.Equal(1, ship.manifest.hold.GetCount(eCargo.wood));
		Assert.Equal(kits, Player.special.GetRepairKitCount());
		// Under the limit the repair is counted by the match.
		ship.usedWoodCraft = 0;
		TestGame.Steps("Window_RepairKit.RepairHull");
		Assert.True(ship.HullCondition(true) > hull);
		Assert.Contains("repaired the hull (1)", TestGame.Log());
		Object.Destroy(mp);
		TestGame.Steps("frames=1");
	}

	[Fact]
	public void BuildingsAreListedBuiltUpgradedAndPayTheirProduction()
	{
		Port(0, 1000);
		Ship_UI_Buildings list = TestGame.Get<Ship_UI_Buildings>();
		BuildingsManager bm = TestGame.Get<BuildingsManager>();
		// Joins the names of the listed building items so one string can be searched.
		string Listed() => string.Join("|", list.anchorItems.GetComponentsInChildren<TextMesh>().Where(t => t.name == "Name").Select(t => t.text));
		// Selects the building in the list, then confirms it in the building window.
		void Build(eBuilding b) => TestGame.Steps("Ship_UI_Buildings.OnBuild=" + (int)b, "Ship_UI_Building.OnBuild");

		Build(eBuilding.Warehouse);
		Assert.Equal(900, Player.GetGold());
		Assert.True(bm.building[(int)eBuilding.Warehouse].activeSelf);
		// With the warehouse built the buildings that need it are offered, not those that need others,
		// nor the premium houses.
		string l = Listed();
		Assert.Contains(BData.GetName(eBuilding.Warehouse) + "\n" + Trl.Get("tLevel") + "  1", l);
		Assert.Contains(Trl.Get("tShipyard") + "\n150", l);
		Assert.DoesNotContain(Trl.Get("tLumbermill"), l);
		Assert.DoesNotContain(Trl.Get("tChurch"), l);

		Build(eBuilding.Rummaker);
		Build(eBuilding.Shop);
		Build(eBuilding.Shop);
		// Costs traced: 100 warehouse, 250 rummaker, 200 shop, 300 shop level 2, leaving 150.
		Assert.Equal(1000 - 100 - 250 - 200 - 300, Player.GetGold());
		Assert.Equal(2, Player.GetBuildingManifestInThisBase(eBuilding.Shop).b_level);
		Assert.Contains(Trl.Get("tTavern"), Listed());
		// Too little gold for the tavern: nothing is built.
		Build(eBuilding.Tavern);
		Assert.False(Ship_UI_Building.instance.button.activeSelf);
		Assert.Null(Player.GetBuildingManifestInThisBase(eBuilding.Tavern));
		// The tavern costs more than the 150 left.
		Assert.Equal(150, Player.GetGold());

		// A week later the list pays: rum into the warehouse, the shop's gold.
		Player.day += 7;
		list.gameObject.SetActive(false);
		Ship_UI_Building.instance.gameObject.SetActive(false);
		TestGame.Steps("Ship_UI_Buildings.UpdateBuildingItems");
		// A week's production is paid: 7 gold from the shop and 2 rum into the warehouse.
		Assert.Equal(150 + 7, Player.GetGold());
		Assert.Equal(2, Player.GetWarehouseManifestInThisBase().hold.GetCount(eCargo.rum));
		Assert.True(bm.building[(int)eBuilding.Shop].activeSelf);
	}
}
