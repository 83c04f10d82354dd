using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ship types, read from Resources/Ships/ShipTypes (one ship a line) into prefabs: inactive,
/// DontDestroyOnLoad GameObjects named "Class_N" with a ShipDataElement, a Ship and, for real
/// ships, a ShipAI and hull and sail colliders. A ShipData component in the first scene loads them,
/// or the first question asked.
/// </summary>
[System.Serializable]
public class ShipData : MonoBehaviour
{
	public static int[] shipTypeID;
	public static int[] portFee;
	public static int[] tier;
	public static string sailText = "", hullText = "", crewText = "", cannonText = "", cargoText = "";

	static List<ShipDataElement> ships = new List<ShipDataElement>();
	static Dictionary<int, ShipDataElement> byId = new Dictionary<int, ShipDataElement>();
	// First map (Player.maxMap) from which a ship is met at sea and sold; 99 never.
	static Dictionary<int, int> firstMap = new Dictionary<int, int>();
	static bool ready;

	public virtual void Awake()
	{
		Load();
	}

	// The prefabs live in the scene list, so an engine reset that destroys them unloads the data.
	public static bool IsReady()
	{
		return ready && ships.Count > 0 && ships[0];
	}

	public static void Load()
	{
		if (IsReady())
			return;
		ships.Clear();
		byId.Clear();
		firstMap.Clear();
		int n = 0;
		foreach (int v in System.Enum.GetValues(typeof(eShipType)))
			n = Mathf.Max(n, v + 1);
		shipTypeID = new int[n];
		portFee = new int[n];
		tier = new int[n];
		for (int i = 0; i < n; i++)
			shipTypeID[i] = i * 100;

		TextAsset ta = (TextAsset)Resources.Load("Ships/ShipTypes");
		foreach (string raw in ta.text.Split('\n'))
		{
			string[] s = raw.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (s.Length == 0 || s[0].StartsWith("#"))
				continue;
			int t = (int)System.Enum.Parse(typeof(eShipType), s[1]);
			if (s[0] == "class")
			{
				tier[t] = int.Parse(s[2]);
				portFee[t] = int.Parse(s[3]);
				continue;
			}
			ShipDataElement e = CreatePrefab(s, (eShipType)t);
			ships.Add(e);
			byId[e.id] = e;
			firstMap[e.id] = int.Parse(s[14]);
		}
		BuildClassTexts();
		ready = true;
	}

	static ShipDataElement CreatePrefab(string[] s, eShipType type)
	{
		GameObject go = new GameObject(s[0]);
		go.SetActive(false);
		DontDestroyOnLoad(go);
		ShipDataElement e = (ShipDataElement)go.AddComponent(typeof(ShipDataElement));
		e.type = type;
		e.speed = new Vector3(float.Parse(s[2]), float.Parse(s[3]), float.Parse(s[4]));
		e.Crew = int.Parse(s[5]);
		e.deadAngle = float.Parse(s[6]);
		e.hull = int.Parse(s[7]);
		e.sail = int.Parse(s[8]);
		e.cargo = int.Parse(s[9]);
		for (int i = 0; i < 4; i++)
			e.SetGuns(i, int.Parse(s[10 + i]));
		e.upgrade = ParseUpgrades(s[16]);
		e.blockUpgrade = ParseUpgrades(s[17]);
		// Awake runs once on this source object: id, purpose and port fee come from the name.
		go.SetActive(true);
		go.SetActive(false);

		float len = float.Parse(s[15]);
		Ship ship = (Ship)go.AddComponent(typeof(Ship));
		ship.sizeV = new Vector3(len * 0.28f, len * 0.9f, len);
		if (type != eShipType.cargo)
			go.AddComponent(typeof(ShipAI));
		// Colliders are grandchildren of the ship (ShipAI.CastFire climbs two parents), on the
		// ship layer 14; Ship_Collision hides their renderers.
		GameObject col = new GameObject("Collision");
		col.transform.parent = go.transform;
		// The hull from 1 below the water to its rail (above a round shot's flat arc), the sails from there to the mast tops.
		float hh = Mathf.Max(6, len * 0.2f);
		AddZone(col, "Hull", hpType.hull, new Vector3(0, hh / 2 - 1, -len * 0.05f), new Vector3(ship.sizeV.x, hh, len * 0.9f));
		AddZone(col, "Bow", hpType.bow, new Vector3(0, hh / 2 - 1, len * 0.45f), new Vector3(ship.sizeV.x * 0.7f, hh, len * 0.1f));
		if (type != eShipType.cargo)
			AddZone(col, "Sail", hpType.sail, new Vector3(0, (hh - 1 + ship.sizeV.y) / 2, 0), new Vector3(ship.sizeV.x * 1.6f, ship.sizeV.y - hh + 1, len * 0.7f));
		return e;
	}

	static void AddZone(GameObject parent, string name, hpType t, Vector3 center, Vector3 size)
	{
		GameObject z = new GameObject(name);
		z.layer = 14;
		z.transform.parent = parent.transform;
		BoxCollider b = (BoxCollider)z.AddComponent(typeof(BoxCollider));
		b.center = center;
		b.size = size;
		z.AddComponent(typeof(MeshRenderer));
		((Ship_Collision)z.AddComponent(typeof(Ship_Collision))).type = t;
	}

	static eUpgrade[] ParseUpgrades(string s)
	{
		if (s == "-")
			return new eUpgrade[0];
		string[] p = s.Split(',');
		eUpgrade[] r = new eUpgrade[p.Length];
		for (int i = 0; i < p.Length; i++)
			r[i] = (eUpgrade)System.Enum.Parse(typeof(eUpgrade), p[i]);
		return r;
	}

	// The columns of Window_ShipTypes: per class (sloop..total) the values of its first ship.
	static void BuildClassTexts()
	{
		sailText = hullText = crewText = cannonText = cargoText = "";
		for (eShipType t = eShipType.sloop; t < eShipType.total; t++)
		{
			ShipDataElement e = ships.Find(x => x.type == t);
			sailText += (e ? "" + e.sail : "-") + "\n";
			hullText += (e ? "" + e.hull : "-") + "\n";
			crewText += (e ? "" + e.Crew : "-") + "\n";
			cannonText += (e ? "" + e.GetInitialTotalGunsCount() : "-") + "\n";
			cargoText += (e ? "" + e.cargo : "-") + "\n";
		}
	}

	public static ShipDataElement Get(int id)
	{
		Load();
		ShipDataElement e;
		return byId.TryGetValue(id, out e) ? e : null;
	}

	public static GameObject GetPrefab(int id)
	{
		return Get(id).GetPrefab();
	}

	public static int GetShipsCount()
	{
		Load();
		return ships.Count;
	}

	public static int GetIDByIndex(int i)
	{
		return ships[i].id;
	}

	public static string GetClassName(eShipType t)
	{
		return Trl.Get("tClass_" + t);
	}

	public static string GetTypeName(int id)
	{
		return GetClassName(Get(id).type);
	}

	public static bool IsCargo(int id)
	{
		return Get(id).type == eShipType.cargo;
	}

	public static int GetCrew(Manifest m)
	{
		return Get(m.typeID).Crew;
	}

	// A third of the full crew is needed to sail; below it a ship can be taken or must strike.
	public static int GetMinCrew(int id)
	{
		return Get(id).Crew / 3;
	}

	public static int GetCivilShip(int map)
	{
		return Pick(map, eShipPurpose.civil, eShipPurpose.civil);
	}

	public static int GetMilitaryShip(int map)
	{
		return Pick(map, eShipPurpose.military, eShipPurpose.military);
	}

	public static int GetPirateShip(int map)
	{
		return Pick(map, eShipPurpose.civil, eShipPurpose.military);
	}

	public static int GetCivilShipForShop(int map, int area, int slot)
	{
		return ShopPick(map, area, slot, eShipPurpose.civil);
	}

	public static int GetMilitaryShipForShop(int map, int area, int slot)
	{
		return ShopPick(map, area, slot, eShipPurpose.military);
	}

	static List<ShipDataElement> Candidates(int map, eShipPurpose p1, eShipPurpose p2, int fromMap)
	{
		Load();
		return ships.FindAll(e => (e.GetPurpose() == p1 || e.GetPurpose() == p2) && firstMap[e.id] <= map && firstMap[e.id] >= fromMap);
	}

	// A random ship of the purpose met on this map: the classes of the last three maps opened.
	static int Pick(int map, eShipPurpose p1, eShipPurpose p2)
	{
		List<ShipDataElement> c = Candidates(map, p1, p2, map - 3);
		if (c.Count == 0)
			c = Candidates(map, p1, p2, 0);
		return c[Random.Range(0, c.Count)].id;
	}

	// Each port's shipyard has its own offer: the area and the slot choose among the ships opened.
	static int ShopPick(int map, int area, int slot, eShipPurpose p)
	{
		List<ShipDataElement> c = Candidates(map, p, p, 0);
		return c[c.Count - 1 - (area + slot) % c.Count].id;
	}
}
