using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Boarding, crew fight, the open world, the harbour town and the treasure island.
public class OpenWorldTests
{
	// A saved game in that port, then the example goes on from it; for the open world the map window puts to sea.
	static void At(int area, bool openWorld, System.Action setup = null)
	{
		PlayerPrefs.DeleteAll();
		Random.seed = 7;
		Player.NewGame();
		Player.area = area;
		if (setup != null) setup();
		Player.Save();
		EngineHost.Log.Clear();
		Game.Start("sea", false);
		if (openWorld) TestGame.Steps("Map.SetSail");
	}

	// Another ship of the player's type lying still beside the player's, both with their sails down.
	static Manifest Alongside(eParty party, int crew)
	{
		Ship me = ShipControl.GetShip();
		Manifest m = new Manifest();
		m.Init(eManifest.ship, me.manifest.typeID);
		m.crew = crew;
		m.SpawnShip(me.transform.position + me.transform.right * 15, me.transform.eulerAngles.y);
		m.ship.SetParty(party);
		m.ship.SendMessage("SetBehaviour", eAI.stay);
		me.Stop();
		EngineHost.Run(200);
		return m;
	}

	[Fact]
	public void BoardingMovesGoodsCannonsAndCrewThenCapturesTheShip()
	{
		At(100, true);
		Manifest me = ShipControl.GetShip().manifest;
		int min = ShipData.GetMinCrew(me.typeID);
		Manifest e = Alongside(eParty.spain, min / 2);
		Ship_UI_Abordage a = TestGame.Get<Ship_UI_Abordage>();
		Assert.True(a.floatingCargoButton.activeInHierarchy);
		TestGame.Steps("Ship_UI_Abordage.Abordage");
		string t = TestGame.Texts();
		Assert.Contains("Boarding", t);
		Assert.Contains("Your ship: " + me.myName, t);
		Assert.Contains("Other ship: " + e.myName, t);
		Assert.Contains(min / 2 + "/" + min, t);
		Assert.True(a.captureShipButton.activeSelf);
		Assert.False(a.takeAllButton.activeSelf);

		// All of the other ship's first good, with the slider at its end.
		eCargo g = Enumerable.Range(5, 10).Select(i => (eCargo)i).First(c => e.hold.GetCount(c) > 0);
		int n = e.hold.GetCount(g), mine = me.hold.GetCount(g);
		TestGame.Steps("Ship_UI_Abordage.GetCargo=" + (int)g, "MUI_data.OnSliderChanged=1");
		Assert.Contains(n + "x", TestGame.Texts());
		TestGame.Steps("CargoHelper.End");
		Assert.Equal(0, e.hold.GetCount(g));
		Assert.Equal(mine + n, me.hold.GetCount(g));
		// One ball over, and one of its cannons into the hold, with the slider at its start.
		int balls = me.hold.GetCount(eCargo.ball), hers = e.hold.GetCount(eCargo.ball), guns = e.GetTotalGunsCount(), cannons = me.hold.GetCount(eCargo.cannon);
		TestGame.Steps("Ship_UI_Abordage.PutCargo=0", "MUI_data.OnSliderChanged=0", "CargoHelper.End",
			"Ship_UI_Abordage.AbordageMoveCannon2", "CargoHelper.End");
		Assert.Equal(balls - 1, me.hold.GetCount(eCargo.ball));
		Assert.Equal(hers + 1, e.hold.GetCount(eCargo.ball));
		Assert.Equal(guns - 1, e.GetTotalGunsCount());
		Assert.Equal(cannons + 1, me.hold.GetCount(eCargo.cannon));
		// One sailor over, then the capture mans her up to her minimum.
		int crew = me.crew;
		TestGame.Steps("Ship_UI_Abordage.AbordageMoveCrew1", "CargoHelper.End");
		Assert.Equal(min / 2 + 1, e.crew);
		TestGame.Steps("Ship_UI_Abordage.AbordageCaptureShip");
		Assert.Equal(min, e.crew);
		Assert.Equal(crew - (min - min / 2), me.crew);
		Assert.Equal(eParty.player, e.ship.party);
		Assert.Contains(e, Player.manifest);
		Assert.Contains("Your ship: " + e.myName, TestGame.Texts());
		TestGame.Steps("Ship_UI_Abordage.EndAbordage");
		Assert.False(a.abordageScreen.activeSelf);
		Assert.True(a.mainScreen.activeSelf);
	}

	[Fact]
	public void FloatingCrateIsTakenWholeAndThePickupShown()
	{
		At(100, true, () =>
		{
			MUI_data.SetFloat(eSlider.sfxVolume, 0.5f);
			Player.manifest.First(m => m.IsShip()).hold.Add(eCargo.oil, 2);
		});
		OpenWorldGenerator g = TestGame.Get<OpenWorldGenerator>();
		TestGame.Steps("TimeManager.ChangeTime", "frames=300");
		// The crate drifts ahead of the ship; the ship comes up beside it and lies still.
		Ship me = ShipControl.GetShip(), crate = g.floatingCrate.GetComponent<Ship>();
		Assert.True((crate.transform.position - me.transform.position).magnitude <= 1200);
		me.Stop();
		TestGame.Steps("frames=60");
		me.transform.position = crate.transform.position + crate.transform.right * 8;
		// Back to normal time (fast, pause, normal).
		TestGame.Steps("TimeManager.ChangeTime", "TimeManager.ChangeTime");
		Assert.Equal(1f, Time.timeScale);
		Ship_UI_Abordage a = TestGame.Get<Ship_UI_Abordage>();
		Assert.True(a.floatingCargoButton.activeInHierarchy);
		TestGame.Steps("Ship_UI_Abordage.Abordage");
		string t = TestGame.Texts();
		Assert.Contains("Pick up cargo", t);
		Assert.Contains("Floating cargo", t);
		Assert.True(a.takeAllButton.activeSelf);
		Assert.False(a.captureShipButton.activeSelf || a.noCaptureShipButton.activeSelf);
		// The player's oil put into the crate comes back with the rest.
		TestGame.Steps("Ship_UI_Abordage.PutCargo=" + (int)eCargo.oil, "MUI_data.OnSliderChanged=1", "CargoHelper.End");
		Assert.Equal(2, crate.manifest.hold.GetCount(eCargo.oil));
		eCargo[] goods = Enumerable.Range(5, 9).Select(i => (eCargo)i).Where(c => crate.manifest.hold.GetCount(c) > 0).ToArray();
		int[] had = goods.Select(c => me.manifest.hold.GetCount(c) + crate.manifest.hold.GetCount(c)).ToArray();
		TestGame.Steps("Ship_UI_Abordage.AbordageTakeAll");
		Assert.Equal(had, goods.Select(c => me.manifest.hold.GetCount(c)).ToArray());
		Assert.Equal(0, crate.manifest.hold.GetTotalWeight());
		Assert.Equal(2, me.manifest.hold.GetCount(eCargo.oil));
		Window_PickupCargo p = TestGame.Get<Window_PickupCargo>();
		Assert.True(p.icon.gameObject.activeInHierarchy);
		Assert.StartsWith(Cargo.GetIcon(eCargo.oil).name, p.icon.material.name);
		Assert.Contains("x2", TestGame.Texts());
		// Each good's notice sounds at the slider's volume.
		Assert.True(goods.Length > 1);
		Assert.Equal(0.5f, p.GetComponent<AudioSource>().volume);
		// Ending the boarding clears the empty crate away; the notice goes after its time.
		TestGame.Steps("Ship_UI_Abordage.EndAbordage", "frames=30");
		Assert.False(crate);
		Assert.False(p.icon.gameObject.activeSelf);
	}

	[Fact]
	public void CrewFightRunsVolleysUntilAFlagIsStruck()
	{
		// Without the boarding-fight upgrade (24) no fight is offered.
		At(100, true);
		Alongside(eParty.spain, 10);
		Ship_UI_Fight f = TestGame.Get<Ship_UI_Fight>();
		Assert.False(f.fightButton.activeInHierarchy);
		At(100, true, () => Player.upgrade.Add(24));
		Manifest me = ShipControl.GetShip().manifest, e = Alongside(eParty.spain, ShipControl.GetShip().manifest.crew);
		int crew = me.crew;
		f = TestGame.Get<Ship_UI_Fight>();
		Assert.True(f.fightButton.activeInHierarchy);
		TestGame.Steps("Ship_UI_Fight.StartFight");
		string t = TestGame.Texts();
		Assert.Contains("Your ship\n" + ShipData.GetTypeName(me.typeID), t);
		Assert.Contains("Enemy ship\n" + ShipData.GetTypeName(e.typeID), t);
		Assert.Matches(@"^(We fire|Enemy fires) \d+$", f.state.text);
		Assert.True(e.crew < crew || me.crew < crew);
		for (int i = 0; i < 20 && Ship_UI_Fight.fight; i++) TestGame.Steps("frames=150");
		// Equal crews, we fire first: the enemy strikes below her minimum crew; ending costs us crew.
		Assert.True(e.crew < ShipData.GetMinCrew(e.typeID));
		Assert.True(me.crew < crew - 1);
		Assert.False(Ship_UI_Fight.fight);
		Assert.Equal(eParty.whiteFlag, e.ship.party);
		Assert.False(f.fightScreen.activeSelf);
		Assert.True(f.mainScreen.activeSelf);
	}

	// The first treasure map, of that isle near that town.
	static void TreasureMap(int id, int town)
	{
		Player.FoundNextTreasureMap_FromTreasureIslandChest();
		Player.currTreasureIslandId = id;
		Player.currTreasureIslandTownId = town;
	}

	[Fact]
	public void OpenWorldPlacesTheNearPortsAndKeepsShipsACrateAndACastaway()
	{
		// Off Tortuga (an island): its island at the scene's origin, no town.
		At(0, true);
		OpenWorldGenerator g = TestGame.Get<OpenWorldGenerator>();
		Assert.True(g.island.activeSelf);
		Assert.Equal(Vector3.zero, g.island.transform.position);
		Assert.False(g.town.activeSelf);
		// Off Port Royal with the map of Treasure Isle 1, 11.4 miles east and 14.9 north of it.
		At(100, true, () => TreasureMap(1, 100));
		g = TestGame.Get<OpenWorldGenerator>();
		Assert.True(g.town.activeSelf);
		Assert.Equal(Vector3.zero, g.town.transform.position);
		Assert.Equal(100, OpenWorldGenerator.townLocation.area);
		Assert.True(!g.island || !g.island.activeSelf);
		Assert.True(g.treasureIsland.activeSelf);
		Vector3 ti = new Vector3(11.4f, 0, 14.9f) / OpenWorldGenerator.mapMulUI;
		Assert.True((g.treasureIsland.transform.position - ti).magnitude < 1, "treasure isle at " + g.treasureIsland.transform.position);
		// The player starts on open water.
		Ship me = ShipControl.GetShip();
		Assert.False(OpenWorldGenerator.IsPointOnIsland(me.transform.position));
		// At most five minutes at sea, fast: other ships come, the crate and the castaway are kept within reach.
		TestGame.Steps("TimeManager.ChangeTime");
		Assert.Equal(4.5f, Time.timeScale);
		for (int i = 0; i < 10 && !(g.survivor && g.otherShipArr.Any(s => s)); i++) TestGame.Steps("frames=300");
		Assert.Contains(g.otherShipArr, s => s && s.party != eParty.player);
		Assert.True((g.floatingCrate.transform.position - me.transform.position).magnitude <= 1200);
		Assert.True((g.survivor.transform.position - me.transform.position).magnitude <= 1100);
	}

	[Fact]
	public void NearAPortTheDockButtonSailsIntoIt()
	{
		At(100, true);
		OpenWorldGenerator g = TestGame.Get<OpenWorldGenerator>();
		Window_OpenWorldLocations w = TestGame.Get<Window_OpenWorldLocations>();
		TestGame.Steps("frames=150");
		Assert.False(w.button.activeSelf);
		// Sailed up to 7 miles off Port Royal.
		Ship me = ShipControl.GetShip();
		me.Stop();
		me.transform.position = g.town.transform.position + new Vector3(0, 0, -7 / OpenWorldGenerator.mapMulUI);
		TestGame.Steps("frames=150");
		Assert.True(w.button.activeInHierarchy);
		Assert.Contains("Port Royal", TestGame.Texts());
		int hour = Player.hour;
		TestGame.Steps("Window_OpenWorldLocations.SetSail");
		Assert.Equal("sea", Application.loadedLevelName);
		Assert.False(Player.openWorld);
		Assert.Equal(100, Player.area);
		Assert.Equal(hour + 1, Player.hour);
		Assert.True(TestGame.Get<TownGenerator>());
		Assert.False(TestGame.Get<OpenWorldGenerator>());
	}

	[Fact]
	public void TreasureMapLeadsToTheIslandWhereDiggingAtTheSpotPays()
	{
		At(100, true, () => TreasureMap(1, 100));
		// Treasure Isle 1 lies 11.4 miles east and 14.9 north of Port Royal.
		TestGame.Steps("Window_TreasureMap.OnShowOnMap");
		Assert.Contains("The treasure lies 19 miles north-east of Port Royal.", TestGame.Texts());
		// Sailed up to the isle, away from the ports: the button lands there.
		OpenWorldGenerator g = TestGame.Get<OpenWorldGenerator>();
		Ship me = ShipControl.GetShip();
		me.Stop();
		me.transform.position = g.treasureIsland.transform.position + new Vector3(0, 0, -40);
		TestGame.Steps("frames=150");
		Assert.Contains("Land on the treasure island", TestGame.Texts());
		TestGame.Steps("Window_OpenWorldLocations.SetSail");
		Assert.Equal("TreasureIsland", Application.loadedLevelName);

		// Map number 1: a 16 by 16 island, four clues from the start (three shown), the treasure at the end.
		TreasureIsland t = TestGame.Get<TreasureIsland>();
		Assert.Equal(1, t.seed);
		Assert.Equal(16, TreasureIsland.size);
		Assert.Equal(3, t.iconStart.transform.childCount);
		Vector3 start = TreasureIsland.start, end = TreasureIsland.end;
		Assert.Equal((int)eObstacle.end, TreasureIsland.map[(int)TreasureIsland.Index(end)]);
		// The same map number lays out the same island again.
		Game.Start("TreasureIsland", false);
		t = TestGame.Get<TreasureIsland>();
		Assert.Equal(start, TreasureIsland.start);
		Assert.Equal(end, TreasureIsland.end);
		int gold = Player.GetGold();
		Vector3 miss = end + (end.x > 0 ? Vector3.left : Vector3.right);
		TestGame.Steps("TreasureIsland.Dig=" + miss.x + ",0," + miss.z);
		Assert.True(t.windowNotFound.activeSelf);
		Assert.Equal(gold, Player.GetGold());
		TestGame.Steps("TreasureIsland.ShowUI=true", "TreasureIsland.Dig=" + end.x + ",0," + end.z);
		Assert.Equal(gold + 500, Player.GetGold());
		Assert.Contains("You found the treasure!\n500 coins", TestGame.Texts());
		Assert.Contains("You found the next treasure map!", TestGame.Texts());
		Assert.Equal(2, Player.GetTreasureMap());
		Assert.True(Player.HaveTreasureMap());
		Assert.NotEqual(1, Player.currTreasureIslandId);

		// Back at sea in the open world, the isle just dug up still shows.
		TestGame.Steps("TreasureIsland.CloseIsland");
		Assert.Equal("sea", Application.loadedLevelName);
		Assert.True(Player.openWorld);
		g = TestGame.Get<OpenWorldGenerator>();
		Assert.True(g.prevTreasureIsland.activeSelf);
		// The next map number has one clue more.
		Game.Start("TreasureIsland", false);
		Assert.Equal(4, TestGame.Get<TreasureIsland>().iconStart.transform.childCount);
	}

	// Each house of the town: its place and floors.
	static string[] Houses()
	{
		return Object.FindObjectsOfType(typeof(HouseGenerator)).Cast<HouseGenerator>().Where(h => h.gameObject.activeInHierarchy)
			.Select(h => h.transform.position + " " + h.transform.childCount).OrderBy(x => x).ToArray();
	}

	// The copies of the generator's part (bank, wall, church, side) standing in the town.
	static int Parts(string part)
	{
		return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Count(t => t.name.StartsWith(part) && t.name.EndsWith("(Clone)") && t.gameObject.activeInHierarchy);
	}

	[Fact]
	public void HarbourTownIsTheSameForTheSameAreaAndSetting()
	{
		// Port Royal (area 100, the smallest kind): 3 bank blocks, one more at full graphics, a wall row, one church.
		At(100, false);
		string[] houses = Houses();
		Assert.Equal(4, Parts("bank"));
		Assert.Equal(4, Parts("wall"));
		Assert.Equal(1, Parts("church"));
		Assert.True(houses.Length > 10);
		At(100, false);
		Assert.Equal(houses, Houses());
		// Low graphics: the fewest bank blocks, blocks without their front corner houses.
		At(100, false, () => MUI_data.SetFloat(eSlider.graphics, 0.2f));
		Assert.Equal(3, Parts("bank"));
		Assert.True(Houses().Length < houses.Length);
		// Then one or two house blocks in front, one of them the church, for any seed.
		for (int i = 0; i < 4; i++)
		{
			TestGame.Steps("TownGenerator.InitRandom");
			Assert.Equal(1, Parts("church"));
		}
		// Kingston (area 104, the largest kind): 8 + 1 bank blocks, two wall rows.
		At(104, false);
		Assert.Equal(9, Parts("bank"));
		Assert.Equal(18, Parts("wall"));
		Assert.Equal(1, Parts("church"));
		Assert.True(Houses().Length > houses.Length);
	}
}
