/*
 * xUnit facts that drive the sea scene through TestGame and read back TextMesh text and Player
 * state. Each test starts either from a saved game resumed with TestGame.Resume, whose callback
 * edits Player first, or from a new game via TestGame.New. It then calls window methods by name
 * through TestGame.Steps. All windows work on the same static Player, so gold, reputation,
 * passenger and manifest changes made by one step are what the next assertion reads. DockAt chains
 * the map window, TestGame.SailTo and the docking window, so a passenger's fare or departure can
 * be checked on arrival.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The overview, reputation, passenger, skill point and ship book windows of the sea scene in a base.
public class PortOverviewTests
{
	/// <summary>
	/// Splits a column TextMesh into rows so windows can be compared row by row; a blank row comes
	/// back as an empty string, which the expected arrays below use.
	/// </summary>
	static string[] Lines(TextMesh t) { return t.text.Split('\n'); }

	[Fact]
	public void OverviewsPrintBasesClansAndShipsPerClass()
	{
		TestGame.Resume("sea", () =>
		{
			// maxBaseArea 3 makes bases 0 to 3 appear as rows; the mill goes in area 1 at level 1,
			// and brig type 751 lies inactive in town 100, which gives the towns row.
			Player.maxBaseArea = 3;
			Manifest mill = new Manifest();
			mill.Init(eManifest.building, (int)eBuilding.Lumbermill);
			mill.area = 1;
			mill.b_level = 1;
			Player.AddManifest(mill);
			Manifest brig = Player.AddShip(751);
			brig.area = 100;
			brig.activeShip = false;
		});
		// Summed over every ship in the manifest, the starting ship plus the brig, because the
		// crew pay line is checked against this total.
		int crew = Player.manifest.Where(m => m.IsShip()).Sum(m => m.crew);
		// The three print methods are run explicitly so each window's text is current before it is
		// read.
		TestGame.Steps("Window_Overview.PrintOverview", "Pirates.PrintOverview", "Window_ShipTypes.OnEnable");

		Window_Overview o = TestGame.Get<Window_Overview>();
		string[] names = Lines(o.text);
		// The first three rows are skipped; row 3 is base 0, marked with "* ", and rows 4 to 6 are
		// bases 1 to 3 by their location names.
		Assert.Equal("* " + Map.GetLocation(0).lName, names[3]);
		for (int a = 1; a <= 3; a++) Assert.Equal(Map.GetLocation(a).lName, names[3 + a]);
		Assert.Equal("Ships in towns", names[7]);
		// Rows: bases 0..3, ships in towns, sum.
		Assert.Equal(new[] { "1", "0", "0", "0", "1", "", "2" }, Lines(o.text3).Skip(3).Take(7).ToArray());
		// The single 1 sits in base 1's row, where the lumbermill was placed.
		Assert.Equal(new[] { "0", "1", "0", "0" }, Lines(o.text4).Skip(3).Take(4).ToArray());
		// The lumbermill (level 1, 2 a week) in the production column of its good, in its base's row and the sum.
		Assert.Equal(new[] { "0", "2", "0", "0", "", "", "2" }, Lines(o.prod[3]).Take(7).ToArray());
		// Column 3 is skipped because it is the mill's own column; no other production column
		// shows a 2.
		Assert.All(new[] { 0, 1, 2, 4, 5 }, i => Assert.DoesNotContain("2", o.prod[i].text));
		Assert.Contains("Crew pay per week: " + crew, o.text.text);
		Assert.EndsWith("Hidden ports found: 0 / " + Map.hiddenTownsCount, o.text.text);

		// Clans 1 and 2 are beaten by base 1; clan 4 has moved to area 8 (flag quarter 1), clan 7 is at home.
		Pirates p = TestGame.Get<Pirates>();
		Assert.EndsWith(" - defeated", p.text[0].text);
		Assert.EndsWith(" - defeated", p.text[1].text);
		Assert.EndsWith("Operates from: " + Map.GetLocationName(8), p.text[3].text);
		Assert.EndsWith("Operates from: " + Map.GetLocationName(11), p.text[6].text);
		// Flag offsets move in quarters of the texture: defeated clan 1 sits at 0.75, clan 4 at
		// 0.25 and clan 7 at 0.
		Assert.Equal(0.75f, p.flag[0].material.GetTextureOffset("_AlphaTex").x);
		Assert.Equal(0.25f, p.flag[3].material.GetTextureOffset("_AlphaTex").x);
		Assert.Equal(0f, p.flag[6].material.GetTextureOffset("_AlphaTex").x);

		// Ships per class: the starting civil ship and the brig, one each.
		Window_ShipTypes st = TestGame.Get<Window_ShipTypes>();
		// The starting ship's class is read, not fixed, so its count and sloop icon are checked
		// relative to it.
		eShipType first = ShipData.Get(Player.manifest[0].typeID).type;
		string[] counts = Lines(st.shipsText);
		Assert.Equal("Brig", Lines(st.nameText)[(int)eShipType.brig]);
		Assert.Equal("1", counts[(int)eShipType.brig]);
		Assert.Equal("1", counts[(int)first]);
		// Classes with no ship show "-" instead of 0.
		Assert.Equal(16, counts.Count(c => c == "-"));
		ShipTypeIcon[] icons = Object.FindObjectsOfType(typeof(ShipTypeIcon)).Cast<ShipTypeIcon>().ToArray();
		Assert.Equal("Brig x1", icons.Single(i => i.type == eShipType.brig).text.text);
		// The sloop icon gets " x1" only when the starting ship is a sloop; a class without ships
		// shows its bare name.
		Assert.Equal("Sloop" + (first == eShipType.sloop ? " x1" : ""), icons.Single(i => i.type == eShipType.sloop).text.text);
		Assert.StartsWith("materialOK", icons.Single(i => i.type == eShipType.brig).renderer.material.name);
	}

	[Fact]
	public void ReputationShowsRanksAndParoleClearsANationForItsGold()
	{
		TestGame.Resume("sea", () =>
		{
			// 500 now and 500 after the first print add up to the pardon price, which Parole then
			// takes, leaving 0.
			Player.AddGold(500);
			Player.AddReputation(eParty.british, -0.4f);
			Player.AddReputation(eParty.spain, 0.45f);
			Player.AddReputationPassenger(10);
		});
		TestGame.Steps("Reputation.PrintOverview");
		Reputation r = TestGame.Get<Reputation>();
		// Sailor is the rank shown both for untouched France and for England once the pardon sets
		// it to 0.5.
		Assert.Equal("England:  Pirate", r.text[0].text);
		Assert.Equal("Spain:  Noble merchant", r.text[1].text);
		Assert.Equal("France:  Sailor", r.text[2].text);
		Assert.Equal("Smugglers' prices: 0%", r.text[5].text);
		Assert.Equal("Ferry prices: 20%", r.text[6].text);
		// The pardon is offered once its 2000 gold are there.
		Assert.False(r.parole[0].activeSelf);
		Player.AddGold(500);
		TestGame.Steps("Reputation.PrintOverview");
		Assert.True(r.parole[0].activeSelf);
		Assert.False(r.parole[1].activeSelf);

		// The argument picks the nation; England's pardon is the one paid here, as the reputation
		// and text afterwards show.
		TestGame.Steps("Reputation.Parole=1");
		Assert.Equal(0, Player.GetGold());
		Assert.Equal(0.5f, Player.GetReputation(eParty.british));
		Assert.Equal("England:  Sailor", r.text[0].text);
		Assert.False(r.parole[0].activeSelf);
	}

	// Puts to sea through the map window, sails to that port and docks there through the docking window.
	static void DockAt(int area)
	{
		TestGame.Steps("Map.SetSail");
		TestGame.SailTo(area);
		// The 30 frames after docking let the arrival handling run before the caller asserts.
		TestGame.Steps("Window_OpenWorldLocations.SetSail", "frames=30");
	}

	[Fact]
	public void PassengerOfferedThenPaidOnArrival()
	{
		TestGame.New("sea");
		TestGame.Steps("Window_Passenger.OnEnable");
		// Opening the window already puts a passenger aboard; DontTake is what clears Has().
		Passenger p = Player.passenger;
		Assert.True(p.Has());
		// Destinations are town areas, numbered from 100 up.
		Assert.True(p.area >= 100 && p.price > 0);
		// Broken into lines at its spaces.
		string offer = TestGame.Get<Window_Passenger>().text.text.Replace("\n", " ");
		Assert.Contains("The fare is " + p.price + " coins to be taken to " + Map.GetLocationName(p.area) + ".", offer);

		// Destination and fare are copied first because arrival clears the passenger.
		int dest = p.area, fare = p.price;
		DockAt(dest);
		// 1000 is the new game's gold, so exactly the fare was added.
		Assert.Equal(1000 + fare, Player.GetGold());
		Assert.False(Player.passenger.Has());
		Assert.Contains("MessageBox: The passenger paid " + fare + " coins", TestGame.Log());
		Assert.True(Player.GetReputationFerry() > 0.5f);
	}

	[Fact]
	public void PassengerDroppedPaysNothingAndOneTakenElsewhereLeaves()
	{
		TestGame.New("sea");
		TestGame.Steps("Window_Passenger.OnEnable", "Window_Passenger.DontTake");
		Assert.False(Player.passenger.Has());
		// The area is still readable after DontTake, so the test sails to the refused destination
		// to show nothing is paid there.
		int dest = Player.passenger.area;
		DockAt(dest);
		Assert.Equal(1000, Player.GetGold());
		Assert.DoesNotContain("passenger", TestGame.Log());

		// Taken here, but the ship docks at another port first: the passenger leaves unpaid.
		TestGame.Steps("Window_Passenger.OnEnable");
		// Takes the lowest area from 100 up that exists, lies on an opened map, is not hidden, and
		// is neither the destination nor the current port.
		int other = Enumerable.Range(100, 100).First(a => a != Player.passenger.area && a != Player.area && Map.GetLocation(a) && Map.GetLocation(a).map <= Player.maxMap && !Map.GetLocation(a).hiddenTown);
		DockAt(other);
		Assert.Equal(1000, Player.GetGold());
		Assert.False(Player.passenger.Has());
		Assert.Contains("MessageBox: The passenger has left the ship.", TestGame.Log());
		// Ferry reputation falls below 0.5 when a passenger leaves, and rises above it when one
		// pays.
		Assert.True(Player.GetReputationFerry() < 0.5f);
	}

	[Fact]
	public void SkillPointsTurnIntoKitsOrGoldAtFallingRates()
	{
		TestGame.Resume("sea", () => { Player.AddSkillPoints(2); Player.hour = 10; });
		// Kit rate example: with area 0 and day 1, rk is 4 + 1 = 5, so two exchanges give 5 then 4
		// kits; the gold rate falls from 1200 to 1100.
		int kits = Player.special.GetRepairKitCount(), rk = 4 + (Player.area + Player.day) % 3;
		TestGame.Steps("Window_UI_change_SP.ChangeForRK", "Window_UI_change_SP.ChangeForRK", "Window_UI_change_SP.ChangeForGold");
		Assert.Equal(kits + rk + rk - 1, Player.special.GetRepairKitCount());
		Assert.Equal(1000 + 1200, Player.GetGold());
		Assert.Equal(0, Player.GetSkillPoints());
		Window_UI_change_SP w = TestGame.Get<Window_UI_change_SP>();
		// In order, the rows are: points left, kits held, gold, the next kit rate (rk - 2) and the
		// next gold rate.
		Assert.Equal(new[] { "0", "" + (kits + rk + rk - 1), "2200", "" + (rk - 2), "1100" }, w.text.Select(t => t.text).ToArray());

		// No skill points left: nothing changes.
		TestGame.Steps("Window_UI_change_SP.ChangeForGold", "Window_UI_change_SP.ChangeForRK");
		Assert.Equal(2200, Player.GetGold());
		Assert.Equal(kits + rk + rk - 1, Player.special.GetRepairKitCount());
		// With no points, the next gold rate stays where it was.
		Assert.Equal("1100", w.text[4].text);
	}

	[Fact]
	public void ShipBookBrowsesTabsWithStatsAndPremiumBuyGoesUnpaidToTheStore()
	{
		TestGame.New("sea");
		Manifest own = Player.manifest[0];
		TestGame.Steps("Window_ShipBook.OnNextShip");
		Window_ShipBook b = TestGame.Get<Window_ShipBook>();
		// Military tab: the sloop, then the cutter (cutter_51).
		Assert.Equal("Cutter", b.textName.text);
		Assert.Equal("11 kn", b.speed.text);
		Assert.Equal("9", b.sideSpeed.text);
		Assert.Equal("60°", b.deadAngle.text);
		Assert.Equal("Tier 1", b.tier.text);
		Assert.Equal("420", b.cargo.text);
		// The 3D preview of that ship in place of the hidden fleet.
		Ship preview = Object.FindObjectsOfType(typeof(Ship)).Cast<Ship>().Single(s => s.gameObject.activeInHierarchy);
		Assert.Equal(151, preview.manifest.typeID);
		Assert.False(own.ship.gameObject.activeSelf);

		TestGame.Steps("Window_ShipBook.OnPrevShip");
		Assert.Equal("Sloop", b.textName.text);
		Assert.Equal("300", b.cargo.text);
		// Stepping back from the tab's first ship wraps to its last.
		TestGame.Steps("Window_ShipBook.OnPrevShip");
		Assert.Equal("Man-of-war", b.textName.text);
		TestGame.Steps("Window_ShipBook.OnSwitchShipsType=0");
		Assert.Equal("Sloop", b.textName.text);
		// Tab 0 starts again with its own sloop, whose cargo of 600 differs from the military
		// tab's 300.
		Assert.Equal("600", b.cargo.text);
		Assert.False(b.buyPremiumButton.activeSelf);

		TestGame.Steps("Window_ShipBook.OnSwitchShipsType=2");
		Assert.Equal("Sea Hawk", b.textName.text);
		Assert.True(b.buyPremiumButton.activeSelf);
		TestGame.Steps("Window_ShipBook.OnShowBuyDescription");
		Assert.Equal("Price: $0.99", b.buyDescription.name.text);
		Assert.False(b.buyPremiumButton.activeSelf);
		// The click only sends a store request; the frames that follow add no ship, take no gold
		// and leave no purchase pending.
		b.buyDescription.button.SendMessage("Click");
		EngineHost.Run(Game.Frames);
		Assert.Contains("IAP: Reign.Buy sku_pirates_ship_281", TestGame.Log());
		Assert.Single(Player.manifest, m => m.IsShip());
		Assert.Equal(1000, Player.GetGold());
		Assert.False(b.gameIAPShop.IsRequestingPurchase());

		// Closed (the first close hides the description): the fleet is back, the preview gone.
		TestGame.Steps("Window_ShipBook.OnClose", "Window_ShipBook.OnClose");
		Assert.False(b.gameObject.activeSelf);
		Assert.True(own.ship.gameObject.activeSelf);
		// Once the preview is destroyed, only the player's ship remains.
		Assert.Single(Object.FindObjectsOfType(typeof(Ship)));
	}
}
