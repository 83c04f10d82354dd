using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

// The world map: the locations from Resources/World/Locations, one a line:
// area;name;type;x;y;party;cheap;expensive;hidden;map
// Areas 0..11 are the bases, 100..199 the towns; type is an eLoc or "treasure" (then area is the
// treasure island's id). x,y are miles (x east, y north); "-" is no cargo; map is the sea map
// (0..11) that must be owned to trade there. As a component it is the map window.
[System.Serializable]
public class Map : MonoBehaviour
{
	public Transform view; // the map picture, moved to center a location
	public float viewScale = 0.01f; // view units per mile

	static Dictionary<int, Location> locations;
	static List<Location> treasureIslands;
	static int hidden;
	static Location centerLocation;

	public static int hiddenTownsCount { get { Load(); return hidden; } }

	public virtual void Awake()
	{
		Load();
	}

	public virtual void OnEnable()
	{
		if (!centerLocation || !view) return;
		Vector3 p = centerLocation.Pos() * viewScale;
		view.localPosition = new Vector3(-p.x, -p.y, view.localPosition.z);
		centerLocation = null;
	}

	// The map window's sail button: in port the fleet puts to sea, into the open world around the port.
	public virtual IEnumerator SetSail()
	{
		if (!Player.IsInBaseOrTown()) yield break;
		Player.StartTrip();
		MUI_Fade.Out(1);
		yield return new WaitForSeconds(0.99f);
		Application.LoadLevel("sea");
	}

	static void Load()
	{
		if (locations != null) return;
		locations = new Dictionary<int, Location>();
		treasureIslands = new List<Location>();
		TextAsset data = (TextAsset)Resources.Load("World/Locations");
		foreach (string line in data.text.Split('\n'))
		{
			string[] f = line.Trim().Split(';');
			if (f.Length < 10 || f[0].StartsWith("#")) continue;
			Location l = new Location();
			l.area = int.Parse(f[0]);
			l.name = l.lName = f[1];
			l.pos = new Vector2(float.Parse(f[3], CultureInfo.InvariantCulture), float.Parse(f[4], CultureInfo.InvariantCulture));
			l.party = l.originalParty = (eParty)System.Enum.Parse(typeof(eParty), f[5]);
			if (f[6] != "-") l.cheapCargo = (eCargo)System.Enum.Parse(typeof(eCargo), f[6]);
			if (f[7] != "-") l.expensiveCargo = (eCargo)System.Enum.Parse(typeof(eCargo), f[7]);
			l.hiddenTown = f[8] == "1";
			l.map = int.Parse(f[9]);
			if (f[2] == "treasure") { l.type = eLoc.island; treasureIslands.Add(l); continue; }
			l.type = (eLoc)System.Enum.Parse(typeof(eLoc), f[2]);
			if (l.hiddenTown) hidden++;
			locations[l.area] = l;
		}
	}

	public static Location GetLocation(int area)
	{
		Load();
		Location l;
		return locations.TryGetValue(area, out l) ? l : null;
	}

	public static string GetLocationName(int area)
	{
		Location l = GetLocation(area);
		return l ? l.GetName() : string.Empty;
	}

	public static Vector3 GetLocationPos(int area)
	{
		Location l = GetLocation(area);
		return l ? l.Pos() : Vector3.zero;
	}

	public static Vector3 GetLocationPos(Location l)
	{
		return l.Pos();
	}

	public static float GetDistanceInMilesFlt(Location a, Location b)
	{
		return Vector3.Distance(a.Pos(), b.Pos());
	}

	public static int GetDistanceInMiles(int a, int b)
	{
		return Mathf.RoundToInt(Vector3.Distance(GetLocationPos(a), GetLocationPos(b)));
	}

	// In the open world: the player's ship on the map. The scene's origin (before the world
	// shifts kept in worldOffset) is the player's area; mapMulUI gives miles per scene unit.
	public static Vector3 GetPlayerMapPos()
	{
		Ship ship = ShipControl.GetShip();
		Vector3 w = (ship ? ship.transform.position : Vector3.zero) - CameraMovement.worldOffset;
		return GetLocationPos(Player.area) + new Vector3(w.x, w.z, 0) * OpenWorldGenerator.mapMulUI;
	}

	// The nearest base, island or town within maxMiles of the player, or null.
	public static Location FindNearestLocationToPlayerPosition(float maxMiles)
	{
		Load();
		Vector3 p = GetPlayerMapPos();
		Location best = null;
		foreach (Location l in locations.Values)
		{
			float d = Vector3.Distance(p, l.Pos());
			if (d <= maxMiles) { best = l; maxMiles = d; }
		}
		return best;
	}

	// A town the player may trade in: its map is owned, and a hidden one is uncovered.
	static bool IsAvailableTown(Location l)
	{
		return l.type == eLoc.town && l.map <= Player.maxMap && (!l.hiddenTown || Player.IsTownUncovered(l.area));
	}

	// The nearest available town or own base to the player, or null.
	public static Location FindNearestAvailableTownOrBaseToPlayerPosition()
	{
		Load();
		Vector3 p = GetPlayerMapPos();
		Location best = null;
		float min = float.MaxValue;
		foreach (Location l in locations.Values)
		{
			if (!IsAvailableTown(l) && !(l.area < 100 && l.area <= Player.maxBaseArea)) continue;
			float d = Vector3.Distance(p, l.Pos());
			if (d < min) { best = l; min = d; }
		}
		return best;
	}

	// A random available town (not hidden) other than area.
	public static int GetRandomTownExept(int area)
	{
		Load();
		List<int> towns = new List<int>();
		foreach (Location l in locations.Values)
			if (l.area != area && !l.hiddenTown && IsAvailableTown(l)) towns.Add(l.area);
		return towns[Random.Range(0, towns.Count)];
	}

	public static Location FindTreasureIslandById(int id)
	{
		Load();
		foreach (Location l in treasureIslands)
			if (l.area == id) return l;
		return null;
	}

	// A random treasure island in the owned maps' waters other than exceptId, 0 if none.
	public static int GetRandomTreasureIslandId(int exceptId)
	{
		Load();
		List<int> ids = new List<int>();
		foreach (Location l in treasureIslands)
			if (l.area != exceptId && l.map <= Player.maxMap) ids.Add(l.area);
		return ids.Count > 0 ? ids[Random.Range(0, ids.Count)] : 0;
	}

	// The nearest town (not hidden) to a location, e.g. the town a treasure map names.
	public static Location FindNearestTown(Location from)
	{
		Load();
		Location best = null;
		float min = float.MaxValue;
		foreach (Location l in locations.Values)
		{
			if (l.type != eLoc.town || l.hiddenTown) continue;
			float d = Vector3.Distance(from.Pos(), l.Pos());
			if (d < min) { best = l; min = d; }
		}
		return best;
	}

	public static float GetPlayerDistanceInMilesToTreasureIsland(int id)
	{
		Location l = FindTreasureIslandById(id);
		return l ? Vector3.Distance(GetPlayerMapPos(), l.Pos()) : float.MaxValue;
	}

	// Nothing to keep here: the island scene reads Player.currTreasureIslandId, and digging there
	// hands it to the open world (OpenWorldGenerator.SetPrevTreasureIslandId).
	public static void RememberRandomTreasureIslandBeforeEnterIsland()
	{
	}

	// The map window centers this location the next time it opens.
	public static void CenterOnLocationAfterOpen(Location l)
	{
		centerLocation = l;
	}
}
