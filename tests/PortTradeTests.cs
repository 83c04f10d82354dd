using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Ship plans, home nation, trade prices and events (in port).
public class PortTradeTests
{
	// The state set up saved, and the sea scene started again from the save.
	static void Reload()
	{
		Player.Save();
		Game.Start("sea", false);
	}

	static void PlanAtFull()
	{
		while (Player.GetShipPlans() == null || Player.GetShipPlans()[1] < 100) Player.FoundShipPlans();
	}

	// The base's shipyard, built through the buildings window (the warehouse first).
	static void BuildShipyard()
	{
		foreach (eBuilding b in new[] { eBuilding.Warehouse, eBuilding.Shipyard })
			TestGame.Steps("Ship_UI_Buildings.OnBuild=" + (int)b, "Ship_UI_Building.OnBuild");
	}

	[Fact]
	public void ShipPlansBuildACompletePlanAtTheShipyard()
	{
		TestGame.New("sea");
		PlanAtFull();
		Player.AddGold(5000);
		Reload();
		BuildShipyard();
		int id = Player.GetShipPlans()[0], gold = Player.GetGold(), ships = Player.TotalShipsCount();
		TestGame.Steps("Window_ShipPlans.BuildShip=" + id);
		Window_ShipPlans w = TestGame.Get<Window_ShipPlans>();
		// The list names the plan's class and its price; a plan at 100% gets a build button, not its percent.
		Assert.StartsWith(ShipData.GetClassName(ShipData.Get(id).type) + "\n", w.nameText.text);
		Assert.DoesNotContain("100%", w.shipsText.text);
		Assert.Contains(w.scroller.GetComponentsInChildren<MUI_Button>(), b => id.Equals(b.param) && b.function == "BuildShip");
		int price = int.Parse(w.crewText.text.Split('\n')[0]);
		Assert.InRange(price, ShipData.Get(id).GetBuildPrice() - 1, ShipData.Get(id).GetBuildPrice());
		Assert.Equal(gold - price, Player.GetGold());
		Assert.Equal(ships + 1, Player.TotalShipsCount());
		Assert.Equal(id, Player.manifest.Last().typeID);
	}

	[Fact]
	public void ShipPlansNeedTheGoldAndAShipyard()
	{
		// Too little gold: the plan shows its percent and no build button.
		TestGame.New("sea");
		PlanAtFull();
		Reload();
		BuildShipyard();
		Player.AddGold(-Player.GetGold());
		TestGame.Steps("Window_ShipPlans.OnEnable");
		Assert.StartsWith("100%", TestGame.Get<Window_ShipPlans>().shipsText.text);
		// A build button left from before the gold went builds nothing.
		int before = Player.TotalShipsCount();
		TestGame.Steps("Window_ShipPlans.BuildShip=" + Player.GetShipPlans()[0]);
		Assert.Equal(0, Player.GetGold());
		Assert.Equal(before, Player.TotalShipsCount());
		// No shipyard in this base: the list shows no button and a build does nothing.
		TestGame.New("sea");
		PlanAtFull();
		Player.AddGold(50000);
		Reload();
		int id = Player.GetShipPlans()[0], gold = Player.GetGold(), ships = Player.TotalShipsCount();
		TestGame.Steps("Window_ShipPlans.BuildShip=" + id);
		Assert.StartsWith("100%", TestGame.Get<Window_ShipPlans>().shipsText.text);
		Assert.Equal(gold, Player.GetGold());
		Assert.Equal(ships, Player.TotalShipsCount());
	}

	static Material ShipFlag()
	{
		return ShipControl.GetShip().transform.Find("Flag").GetComponent<Renderer>().sharedMaterial;
	}

	[Fact]
	public void ChoosePartyMakesSpainTheHomeNation()
	{
		TestGame.New("sea");
		Assert.Equal("flag" + (int)eParty.player, ShipFlag().name);
		TestGame.Steps("ChooseParty.SetParty=2");
		Assert.Equal(eParty.spain, Player.GetHomeParty());
		Assert.Equal("flag" + (int)eParty.spain, ShipFlag().name);
		// Saved; the next mission makes Spain the player's friend, both ways.
		Game.Start("sea", false);
		Assert.Equal(eParty.spain, Player.GetHomeParty());
		Assert.Equal("flag" + (int)eParty.spain, ShipFlag().name);
		Assert.Equal(eParty.spain, Party.GetFriend(eParty.player));
		Assert.Equal(eParty.player, Party.GetFriend(eParty.spain));
		Assert.Equal(eParty.british, Party.GetFriend(eParty.british));
		// Another home nation: Spain is on its own again.
		TestGame.Steps("ChooseParty.SetParty=3");
		Game.Start("sea", false);
		Assert.Equal(eParty.player, Party.GetFriend(eParty.french));
		Assert.Equal(eParty.spain, Party.GetFriend(eParty.spain));
	}

	[Fact]
	public void PartyRadarColoursAndPirateClans()
	{
		TestGame.New("sea");
		Assert.Equal(eRadarColor.green, Party.GetRadarColor(eParty.player));
		Assert.Equal(eRadarColor.red, Party.GetRadarColor(eParty.french));
		Assert.Equal(eRadarColor.red, Party.GetRadarColor(eParty.pirate2));
		Assert.Equal(eRadarColor.white, Party.GetRadarColor(eParty.whiteFlag));
		// Clans die as the player takes their bases: the first one holds the start base.
		Assert.False(Party.IsPirateAlive(eParty.pirate1));
		Assert.True(Party.IsPirateAlive(eParty.pirate2));
		Player.maxBaseArea = 5;
		Assert.False(Party.IsPirateAlive(eParty.pirate3));
		Assert.True(Party.IsPirateAlive(eParty.pirate4));
		for (int i = 0; i < 50; i++) Assert.True(Party.IsPirateAlive(Party.GetRandomPirateParty()));
	}

	// The text under each shop icon, by the icon's cargo material.
	static TextMesh ShopText(eCargo c)
	{
		return Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>()
			.First(r => r.sharedMaterial && r.sharedMaterial.name == "cargo_" + c && r.transform.Find("Text")).transform.Find("Text").GetComponent<TextMesh>();
	}

	[Fact]
	public void TownShopShowsPricesWithTheTownsCheapAndExpensiveGoods()
	{
		TestGame.New("sea");
		Player.area = 101;	// Havana: barrel traps cheap, cotton expensive
		Reload();
		Assert.NotNull(GameObject.Find("Town"));
		CargoHold shop = new CargoHold();
		shop.StartShop();
		for (eCargo c = 0; c < eCargo.num; c++)
			Assert.InRange(shop.GetCount(c), 1, 1000 / Cargo.weight[(int)c] - 1);
		shop.Show(Vector3.zero, TestGame.Get<Mission_UI>().gameObject, "Buy");
		shop.ResetShopButtons();
		Assert.Equal("7 / 1", ShopText(eCargo.barrelTrap).text);
		Assert.Equal(new Color(0, 0.4f, 0, 1), ShopText(eCargo.barrelTrap).color);
		Assert.Equal("23 / 13", ShopText(eCargo.cotton).text);
		Assert.Equal(new Color(0.6f, 0, 0, 1), ShopText(eCargo.cotton).color);
		Assert.Equal("12 / 7", ShopText(eCargo.wood).text);
		Assert.Equal(Color.black, ShopText(eCargo.wood).color);
		Assert.Equal("1 / 1", ShopText(eCargo.ball).text);
		// Smugglers pay their own price times the multiplier (1 at the start reputation).
		Assert.Equal(1f, Player.SmugglerPriceMul());
		Assert.Equal(20, Cargo.SellPriceSmuggler((int)eCargo.cotton));
		// In a base no good is cheap or expensive.
		Player.area = 0;
		shop.ResetShopButtons();
		Assert.Equal("10 / 6", ShopText(eCargo.barrelTrap).text);
		Assert.Equal(Color.black, ShopText(eCargo.cotton).color);
		shop.Hide();
	}

	[Fact]
	public void TutorialMessageOnlyForALowLevelPlayer()
	{
		TestGame.New("sea");
		Assert.Contains("MessageBox: " + Trl.Get("tTutorialSail"), TestGame.Log());
		// Put to sea and docked again: the boxes left unanswered went with their scenes, one OK closes the one waiting.
		TestGame.Steps("Map.SetSail", "Window_OpenWorldLocations.SetSail", "frames=60", "Mission_UI.OnMessageBoxOK");
		Assert.False(TestGame.Get<Mission_UI>().messageBox.activeSelf);
		Player.level = 4;
		Reload();
		Assert.DoesNotContain("MessageBox: " + Trl.Get("tTutorialSail"), TestGame.Log());
	}

	[Fact]
	public void BaseUnderSiegeAndTownLost()
	{
		// From task 42, every 25th day another base of the player is besieged.
		TestGame.New("sea");
		Player.task = 42;
		Player.day = 25;
		for (int i = 0; i < 10 && Player.special.GetBaseUnderSiege() < 0; i++) Reload();
		int b = Player.special.GetBaseUnderSiege();
		Assert.InRange(b, 1, 11);
		Assert.Contains("MessageBox: " + Trl.GetFormat("tBaseUnderSiege", Map.GetLocation(b).GetName()), TestGame.Log());
		// Before task 42: no siege.
		TestGame.New("sea");
		Player.task = 41;
		Player.day = 25;
		Reload();
		Assert.Equal(-1, Player.special.GetBaseUnderSiege());
		Assert.DoesNotContain("siege", TestGame.Log());
		// From task 30, every 10th day a conquered town goes back to its owners.
		TestGame.New("sea");
		Player.task = 30;
		Player.day = 10;
		Player.ConquerTown(105);
		Reload();
		Assert.Contains("MessageBox: " + Trl.GetFormat("tTownLost", Map.GetLocation(105).GetName()), TestGame.Log());
		Assert.Equal(-1, Player.GetRandomConqueredTown());
		// Not on another day.
		TestGame.New("sea");
		Player.task = 30;
		Player.day = 11;
		Player.ConquerTown(105);
		Reload();
		Assert.Equal(105, Player.GetRandomConqueredTown());
	}
}
