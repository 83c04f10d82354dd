using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's whole state: purse, rank, time, where he is, reputation, fleet and buildings
/// (manifest), towns, treasure maps and ship plans; saved to PlayerPrefs. Areas below 100 are
/// bases, 100..199 towns. In port openWorld is false; StartTrip puts to sea (openWorld) and, at
/// sea, docks at the location set by SetNextLocation.
/// </summary>
[System.Serializable]
public class Player
{
	public static ObscuredInt gold = 0;
	public static ObscuredInt experience = 0;
	public static ObscuredInt level = 1;
	public static ObscuredInt skillPoints = 0;

	public static int day = 1;
	public static int hour = 10;
	public static int area;
	public static int maxMap;
	public static int maxBaseArea;
	public static int task;
	public static bool openWorld;
	public static bool attackTown;
	// Experience for a captured ship, paid when it joins the fleet.
	public static int captureExp;
	// The nation whose flag the player flies; eParty.player (own flag) until one is chosen.
	static eParty homeParty = eParty.player;

	public static int currTreasureIslandId;
	public static int currTreasureIslandTownId;

	public static Manifest[] manifest = new Manifest[0];
	public static Passenger passenger = new Passenger();
	public static Upgrade upgrade = new Upgrade();
	public static PlayerSpecial special = new PlayerSpecial();

	const float startReputation = 0.5f;
	static float[] reputation = new float[22];
	static float reputationSmuggler = startReputation;
	static float reputationFerry = startReputation;

	static int nextArea = -1;
	static int treasureMap;
	static int lastTreasureIslandId;
	static List<int> uncoveredTowns = new List<int>();
	static List<int> conqueredTowns = new List<int>();
	static List<int> shipPlans = new List<int>();	// pairs: ship id, percent found

	static Vector3 startPosition;
	static float startAngle;
	static Ship bookShip;
	static bool initialized;
	const string saveKey = "Player";

	// ---------------------------------------------------------------- start, save, load

	/// <summary>Loads the saved game once, or starts a new one when there is none.</summary>
	public static void Init()
	{
		if (initialized) return;
		initialized = true;
		if (!Load()) NewGame();
	}

	public static void NewGame()
	{
		AntiCheat.Initialize();
		initialized = true;
		gold = 1000; experience = 0; level = 1; skillPoints = 1;
		day = 1; hour = 10; area = 0; maxMap = 0; maxBaseArea = 0; task = 0;
		openWorld = false; attackTown = false; captureExp = 0; nextArea = -1;
		homeParty = eParty.player;
		for (int i = 0; i < reputation.Length; i++) reputation[i] = startReputation;
		reputationSmuggler = reputationFerry = startReputation;
		treasureMap = 0; currTreasureIslandId = 0; currTreasureIslandTownId = 0; lastTreasureIslandId = 0;
		uncoveredTowns.Clear(); conqueredTowns.Clear(); shipPlans.Clear();
		passenger = new Passenger();
		upgrade = new Upgrade();
		upgrade.Init();
		// A new game starts with nothing bought.
		special = new PlayerSpecial();
		special.AddRepairKit(2);
		manifest = new Manifest[0];
		// One small civil ship with some shot, docked at the first base.
		Manifest m = AddShip(ShipData.GetCivilShip(maxMap));
		m.hold.Add(eCargo.ball, 40);
		m.hold.Add(eCargo.chainball, 10);
		Save();
	}

	public static void RaiseChangesCounter()
	{
		Save();
	}

	public static void SaveAfterBoughtPaidSku()
	{
		Save();
	}

	public static void AfterTransationInMultiplayerShop()
	{
		Save();
	}

	static string Join(List<int> l)
	{
		return string.Join(",", l.ConvertAll(i => i.ToString()).ToArray());
	}

	static void Split(string s, List<int> l)
	{
		l.Clear();
		foreach (string p in s.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) l.Add(int.Parse(p));
	}

	static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }
	static float PF(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Save()
	{
		if (!initialized) return;
		string[] rep = new string[reputation.Length];
		for (int i = 0; i < rep.Length; i++) rep[i] = F(reputation[i]);
		string[] ms = new string[manifest.Length];
		for (int i = 0; i < ms.Length; i++) ms[i] = manifest[i].GetSaveString();
		string[] f = {
			"1", "" + GetGold(), "" + (int)experience, "" + GetLevel(), "" + GetSkillPoints(),
			"" + day, "" + hour, "" + area, "" + maxMap, "" + maxBaseArea, "" + task, openWorld ? "1" : "0",
			"" + (int)homeParty, "" + nextArea, "" + treasureMap, "" + currTreasureIslandId, "" + currTreasureIslandTownId,
			F(reputationSmuggler), F(reputationFerry), string.Join(",", rep),
			Join(uncoveredTowns), Join(conqueredTowns), Join(shipPlans), upgrade.GetSaveString(), special.GetSaveString(),
			passenger.type + "," + passenger.area + "," + passenger.startArea + "," + passenger.price,
			string.Join("|", ms) };
		ObscuredPrefs.SetString(saveKey, string.Join(";", f));
		PlayerPrefs.Save();
	}

	public static bool Load()
	{
		AntiCheat.Initialize();
		if (!ObscuredPrefs.HasKey(saveKey)) return false;
		string[] f = ObscuredPrefs.GetString(saveKey).Split(';');
		gold = int.Parse(f[1]); experience = int.Parse(f[2]); level = int.Parse(f[3]); skillPoints = int.Parse(f[4]);
		day = int.Parse(f[5]); hour = int.Parse(f[6]); area = int.Parse(f[7]); maxMap = int.Parse(f[8]);
		maxBaseArea = int.Parse(f[9]); task = int.Parse(f[10]); openWorld = f[11] == "1";
		homeParty = (eParty)int.Parse(f[12]); nextArea = int.Parse(f[13]); treasureMap = int.Parse(f[14]);
		currTreasureIslandId = int.Parse(f[15]); currTreasureIslandTownId = int.Parse(f[16]);
		reputationSmuggler = PF(f[17]); reputationFerry = PF(f[18]);
		string[] rep = f[19].Split(',');
		for (int i = 0; i < reputation.Length; i++) reputation[i] = PF(rep[i]);
		Split(f[20], uncoveredTowns); Split(f[21], conqueredTowns); Split(f[22], shipPlans);
		upgrade = new Upgrade();
		upgrade.LoadFromString(f[23]);
		special = new PlayerSpecial();
		special.LoadFromString(f[24]);
		string[] p = f[25].Split(',');
		passenger = new Passenger();
		passenger.type = int.Parse(p[0]); passenger.area = int.Parse(p[1]); passenger.startArea = int.Parse(p[2]); passenger.price = int.Parse(p[3]);
		string[] ms = f[26].Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
		manifest = new Manifest[ms.Length];
		for (int i = 0; i < ms.Length; i++)
		{
			manifest[i] = new Manifest();
			manifest[i].LoadFromString(ms[i]);
		}
		return true;
	}

	// ---------------------------------------------------------------- gold, rank, time

	public static int GetGold() { return gold; }
	public static void AddGold(int v) { gold = GetGold() + v; }

	public static int GetLevel() { return level; }
	public static int GetSkillPoints() { return skillPoints; }
	public static void AddSkillPoints(int v) { skillPoints = GetSkillPoints() + v; }

	// Level n needs 100*n*n experience; each level gained gives a skill point.
	public static void AddExperience(int v)
	{
		experience = (int)experience + v;
		while ((int)experience >= 100 * GetLevel() * GetLevel())
		{
			level = GetLevel() + 1;
			AddSkillPoints(1);
		}
	}

	// Crew is paid 1 gold per sailor each week (every 7th day), as far as the gold goes.
	static void PassTime(int hours)
	{
		hour += hours;
		while (hour >= 24)
		{
			hour -= 24;
			day++;
			if (day % 7 == 0) AddGold(-Mathf.Min(GetGold(), GetCrewPayment()));
		}
	}

	public static int GetCrewPayment()
	{
		int sum = 0;
		foreach (Manifest m in manifest) if (m.IsShip()) sum += m.crew;
		return sum;
	}

	public static bool HasRemovedAds()
	{
		return special.HasRemovedAds();
	}

	// ---------------------------------------------------------------- where

	public static bool IsInBaseOrTown()
	{
		return !openWorld && area < 200 && !MultiplayerGame.instance;
	}

	public static bool IsInTown()
	{
		return IsInBaseOrTown() && area >= 100;
	}

	public static void SetNextLocation(Location l)
	{
		nextArea = l ? l.area : -1;
	}

	/// <summary>
	/// In port: puts to sea in the open world. At sea: docks at the next location; the time the
	/// trip took passes (8 miles an hour) and the fleet's ships are now in that area.
	/// </summary>
	public static void StartTrip()
	{
		if (!openWorld)
			openWorld = true;
		else if (nextArea >= 0)
		{
			PassTime(Mathf.Max(1, Map.GetDistanceInMiles(area, nextArea) / 8));
			area = nextArea;
			nextArea = -1;
			openWorld = false;
			foreach (Manifest m in manifest) if (m.IsShip() && m.activeShip) m.area = area;
			// Coming to the besieged base lifts the siege.
			if (special.GetBaseUnderSiege() == area) special.ClearBaseUnderSiege();
			// Between trips: an interstitial when the ad rules allow it.
			GameAdsController.ShowTripFullScreen();
		}
		RaiseChangesCounter();
	}

	public static eParty GetHomeParty() { return homeParty; }

	public static void SetHomeParty(eParty p)
	{
		homeParty = p;
		RaiseChangesCounter();
	}

	// ---------------------------------------------------------------- the sea scene

	static Vector3 FleetPos(Vector3 p, float angle, int i)
	{
		// The flagship at p, the others in pairs behind it, to the right and left.
		int row = (i + 1) / 2;
		return p + Quaternion.Euler(0, angle, 0) * new Vector3((i % 2 == 1 ? 30 : -30) * (row > 0 ? 1 : 0), 0, -40 * row);
	}

	/// <summary>Spawns the player's active fleet at the scene's start point.</summary>
	public static void StartMission()
	{
		Init();
		Party.SetPlayer(eParty.player);
		// Only the present home nation is the player's friend.
		Party.ResetFriends();
		if (homeParty != eParty.player) Party.SetFriend(eParty.player, homeParty);
		startPosition = Vector3.zero;
		startAngle = 0;
		Transform sp = OpenWorldGenerator.instance ? OpenWorldGenerator.instance.startPlayer : null;
		if (!sp)
		{
			GameObject go = GameObject.Find("StartPlayer");
			if (go) sp = go.transform;
		}
		if (sp)
		{
			startPosition = sp.position;
			startAngle = sp.eulerAngles.y;
		}
		// Without an active ship, the ships waiting in this port sail; without any, a new one.
		if (CountActiveShips() == 0)
			foreach (Manifest m in manifest) if (m.IsShip() && m.area == area) m.activeShip = true;
		if (CountActiveShips() == 0) AddShip(ShipData.GetCivilShip(maxMap));
		int n = 0;
		foreach (Manifest m in manifest)
			if (m.IsShip() && m.activeShip)
			{
				m.area = area;
				m.SpawnShip(FleetPos(startPosition, startAngle, n++), startAngle);
			}
		ShipControl.UpdateShips();
		if (passenger.Has() && IsInBaseOrTown())
		{
			GameObject go = new GameObject("PassengerText");
			TextMesh t = (TextMesh)go.AddComponent(typeof(TextMesh));
			if (passenger.Check(t)) Mission_UI.MessageBoxNoTranslate(t.text, false, null, false, false);
			Object.Destroy(go);
		}
		Save();
	}

	static int CountActiveShips()
	{
		int n = 0;
		foreach (Manifest m in manifest) if (m.IsShip() && m.activeShip) n++;
		return n;
	}

	/// <summary>Spawns every match player's chosen ships (saved manifests) around the centre.</summary>
	public static void StartMissionMulti()
	{
		var game = MultiplayerGame.instance;
		MultiplayerPlayer local = game.GetLocalPlayer();
		if (local != null) Party.SetPlayer(local.party);
		var players = game.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			MultiplayerPlayer p = players[i];
			float angle = 360f * i / players.Count;
			Vector3 c = Quaternion.Euler(0, angle, 0) * Vector3.forward * 300;
			for (int j = 0; j < p.selectedShips.Count; j++)
			{
				if (string.IsNullOrEmpty(p.selectedShips[j].save)) continue;
				Manifest m = new Manifest();
				m.LoadFromString(p.selectedShips[j].save);
				m.SpawnShip(FleetPos(c, angle + 180, j), angle + 180);
				m.ship.SetParty(p.party);
			}
		}
		ShipControl.UpdateShips();
	}

	/// <summary>Spawns a fleet ship beside the player's ship, or at the start point.</summary>
	public static void SpawnNewShip(Manifest m, bool atStartPoint)
	{
		Ship lead = ShipControl.GetShip();
		int n = 0;
		foreach (Manifest o in manifest) if (o != m && o.ship) n++;
		if (atStartPoint || !lead) m.SpawnShip(FleetPos(startPosition, startAngle, n), startAngle);
		else m.SpawnShip(FleetPos(lead.transform.position, lead.transform.eulerAngles.y, Mathf.Max(1, n)), lead.transform.eulerAngles.y);
		ShipControl.UpdateShips();
	}

	// The world was shifted back to the origin by v; the remembered start point moves with it.
	public static void OnOffsetPositions(Vector3 v)
	{
		startPosition += v;
	}

	/// <summary>Ship book: the fleet is hidden while a preview ship is shown in its place.</summary>
	public static void OnSetShipBookMode(bool on)
	{
		CameraMovement.ResetCameraOnSetShipBookMode(on);
		foreach (Manifest m in manifest) if (m.ship) m.ship.gameObject.SetActive(!on);
		if (!on && bookShip)
		{
			Object.Destroy(bookShip.gameObject);
			bookShip = null;
		}
	}

	public static void CreateShipBookShip(int id)
	{
		if (bookShip) Object.Destroy(bookShip.gameObject);
		Ship lead = ShipControl.GetShip();
		Manifest m = new Manifest();
		m.Init(eManifest.ship, id);
		m.SpawnShip(lead ? lead.transform.position : startPosition, lead ? lead.transform.eulerAngles.y : startAngle);
		bookShip = m.ship;
		bookShip.gameObject.SendMessage("SetBehaviour", eAI.stay, SendMessageOptions.DontRequireReceiver);
		CameraMovement.ResetCameraOnChangeShipBook();
	}

	// ---------------------------------------------------------------- fleet and buildings

	public static void AddManifest(Manifest m)
	{
		List<Manifest> l = new List<Manifest>(manifest);
		l.Add(m);
		manifest = l.ToArray();
		if (m.IsShip() && captureExp > 0)
		{
			AddExperience(captureExp);
			captureExp = 0;
		}
	}

	public static void RemoveManifest(Manifest m)
	{
		List<Manifest> l = new List<Manifest>(manifest);
		l.Remove(m);
		manifest = l.ToArray();
	}

	/// <summary>A new empty ship of the given type joins the active fleet here (not spawned).</summary>
	public static Manifest AddShip(int typeID)
	{
		Manifest m = new Manifest();
		m.Init(eManifest.ship, typeID);
		m.hold.Clear();
		m.area = area;
		m.activeShip = true;
		AddManifest(m);
		return m;
	}

	/// <summary>A bought ship joins the fleet and, in the sea scene, is spawned beside the player.</summary>
	public static void CreateBoughtShip(Manifest m)
	{
		m.area = area;
		m.activeShip = true;
		AddManifest(m);
		if (ShipControl.GetShip()) SpawnNewShip(m, false);
		RaiseChangesCounter();
	}

	public static void CreateBoughtShip(int typeID)
	{
		Manifest m = new Manifest();
		m.Init(eManifest.ship, typeID);
		m.hold.Clear();
		CreateBoughtShip(m);
	}

	public static int CountShipOfType(eShipType t)
	{
		int n = 0;
		foreach (Manifest m in manifest) if (m.IsShip() && ShipData.Get(m.typeID).type == t) n++;
		return n;
	}

	public static int TotalShipsCount()
	{
		int n = 0;
		foreach (Manifest m in manifest) if (m.IsShip()) n++;
		return n;
	}

	public static int ShipsInTownsCount()
	{
		int n = 0;
		foreach (Manifest m in manifest) if (m.IsShip() && m.area >= 100) n++;
		return n;
	}

	public static int GetNumberOfShipsInArea(int a)
	{
		int n = 0;
		foreach (Manifest m in manifest) if (m.IsShip() && m.area == a) n++;
		return n;
	}

	/// <summary>This base's buildings indexed by eBuilding; null where none is built.</summary>
	public static Manifest[] GetBuildingsInThisBase()
	{
		Manifest[] b = new Manifest[(int)eBuilding.num];
		foreach (Manifest m in manifest)
			if (!m.IsShip() && m.area == area && m.typeID < b.Length) b[m.typeID] = m;
		return b;
	}

	public static Manifest GetBuildingManifestInThisBase(eBuilding t)
	{
		return GetBuildingsInThisBase()[(int)t];
	}

	public static Manifest GetWarehouseManifestInThisBase()
	{
		return GetBuildingManifestInThisBase(eBuilding.Warehouse);
	}

	public static Manifest GetShipyardManifestInThisBase()
	{
		return GetBuildingManifestInThisBase(eBuilding.Shipyard);
	}

	// ---------------------------------------------------------------- reputation

	public static float GetReputation(eParty p) { return reputation[(int)p]; }

	public static void AddReputation(eParty p, float v)
	{
		reputation[(int)p] = Mathf.Clamp01(reputation[(int)p] + v);
	}

	// A pardon: a bad reputation goes back to where it started.
	public static void ClearReputation(eParty p)
	{
		reputation[(int)p] = Mathf.Max(reputation[(int)p], startReputation);
	}

	public static float GetReputationSmuggler() { return reputationSmuggler; }
	public static float GetReputationFerry() { return reputationFerry; }

	// 0.8 at no reputation, 1.0 at the start, 1.2 at the best.
	public static float SmugglerPriceMul() { return 0.8f + 0.4f * reputationSmuggler; }
	public static float FerryPriceMul() { return 0.8f + 0.4f * reputationFerry; }

	public static void AddReputationPassenger(int v)
	{
		reputationFerry = Mathf.Clamp01(reputationFerry + 0.05f * v);
	}

	// Trading in a nation's town raises that nation's reputation: 1 per 10000 gold traded.
	public static void AddReputationFromShopTransaction(int v)
	{
		Location l = Map.GetLocation(area);
		if (l && l.party >= eParty.british && l.party <= eParty.netherland) AddReputation(l.party, v / 10000f);
	}

	public static bool IsNobleMerchant()
	{
		Location l = Map.GetLocation(area);
		return l && GetReputation(l.party) > Reputation.nobleMerchant;
	}

	// ---------------------------------------------------------------- towns

	public static bool IsTownUncovered(int a) { return uncoveredTowns.Contains(a); }

	public static void UncoverTown(int a)
	{
		if (!uncoveredTowns.Contains(a)) uncoveredTowns.Add(a);
		RaiseChangesCounter();
	}

	public static int TownsFound() { return uncoveredTowns.Count; }

	public static void ConquerTown(int a)
	{
		if (!conqueredTowns.Contains(a)) conqueredTowns.Add(a);
		RaiseChangesCounter();
	}

	public static int GetRandomConqueredTown()
	{
		return conqueredTowns.Count == 0 ? -1 : conqueredTowns[Random.Range(0, conqueredTowns.Count)];
	}

	public static void RemoveTown(int a)
	{
		conqueredTowns.Remove(a);
		RaiseChangesCounter();
	}

	// ---------------------------------------------------------------- treasure maps, ship plans

	// The number of the current (or last) treasure map: 1 for the first.
	public static int GetTreasureMap() { return treasureMap; }

	public static bool HaveTreasureMap() { return currTreasureIslandId > 0; }

	static bool NewTreasureMap()
	{
		int id = Map.GetRandomTreasureIslandId(lastTreasureIslandId);
		if (id <= 0) return false;
		currTreasureIslandId = id;
		Location town = Map.FindNearestTown(Map.FindTreasureIslandById(id));
		currTreasureIslandTownId = town ? town.area : area;
		treasureMap++;
		RaiseChangesCounter();
		return true;
	}

	// A captured pirate ship carries a map half the time, when the player holds none.
	public static bool FoundNextTreasureMap_FromCapturedPirateShip()
	{
		if (HaveTreasureMap() || Random.Range(0, 100) >= 50) return false;
		return NewTreasureMap();
	}

	// The treasure chest always holds the next map.
	public static bool FoundNextTreasureMap_FromTreasureIslandChest()
	{
		if (HaveTreasureMap()) return false;
		return NewTreasureMap();
	}

	public static string GetNextTreasureMapFoundText()
	{
		return Trl.Get("tFoundNextTreasureMap");
	}

	public static void OnFoundTreasureOnTreasureIsland()
	{
		lastTreasureIslandId = currTreasureIslandId;
		currTreasureIslandId = 0;
		RaiseChangesCounter();
	}

	public static int[] GetShipPlans()
	{
		return shipPlans.Count < 2 ? null : shipPlans.ToArray();
	}

	/// <summary>
	/// Finds 20..50 % of the plans of a military ship of the owned maps; "" when they were
	/// complete already.
	/// </summary>
	public static string FoundShipPlans()
	{
		int id = ShipData.GetMilitaryShip(maxMap);
		ShipDataElement d = ShipData.Get(id);
		if (!d) return "";
		int i = 0;
		while (i < shipPlans.Count && shipPlans[i] != id) i += 2;
		if (i >= shipPlans.Count) { shipPlans.Add(id); shipPlans.Add(0); }
		if (shipPlans[i + 1] >= 100) return "";
		shipPlans[i + 1] = Mathf.Min(100, shipPlans[i + 1] + Random.Range(20, 51));
		RaiseChangesCounter();
		return Trl.GetFormat("tFoundShipPlans", ShipData.GetClassName(d.type), shipPlans[i + 1]);
	}
}
