using UnityEngine;

/// <summary>
/// One thing the player (or a spawned ship) owns: a ship of type typeID (ShipData id) or a
/// building of type typeID (eBuilding), with its crew, hold and upgrades. Saved as one
/// comma-separated line.
/// </summary>
[System.Serializable]
public class Manifest
{
	public eManifest type;
	public int typeID;
	public string myName = "";
	public int crew;
	public CargoHold hold;
	public Upgrade upgrade;
	public int b_level;
	public int b_day;
	public int area;
	// Sails with the player; an inactive ship waits in its area.
	public bool activeShip;
	// Cannons mounted; -1 is the type's full initial count. The Ship keeps it up to date.
	public int guns = -1;
	[System.NonSerialized] public Ship ship;

	public virtual void Init(eManifest t, int id)
	{
		type = t;
		typeID = id;
		area = Player.area;
		upgrade = new Upgrade();
		upgrade.Init();
		hold = new CargoHold();
		if (t == eManifest.building)
		{
			myName = BData.GetName((eBuilding)id);
			hold.Init(0);
			return;
		}
		ShipDataElement d = ShipData.Get(id);
		myName = NameGenerator.Get();
		if (d.upgrade != null)
			foreach (eUpgrade u in d.upgrade) upgrade.Add((int)u);
		// Full crew; the hold is filled as the ship's purpose goes (buyers clear it).
		crew = ShipData.GetCrew(this);
		hold.Init(d.cargo);
		hold.SetGuns(d.GetInitialTotalGunsCount());
		eShipPurpose p = d.GetPurpose();
		if (p == eShipPurpose.cargo) hold.FillFloatingCargo();
		else if (p == eShipPurpose.military) hold.FillMilitary();
		else hold.FillMerchant();
	}

	public virtual bool IsShip()
	{
		return type == eManifest.ship;
	}

	public virtual int GetTotalGunsCount()
	{
		return guns < 0 ? ShipData.Get(typeID).GetInitialTotalGunsCount() : guns;
	}

	// The ship's build price plus hiring its crew and the value of what it carries.
	public virtual int GetBuyPrice()
	{
		return ShipData.Get(typeID).GetBuildPrice() + crew * Cargo.crewHirePrice + hold.GetTotalSellCargoValue();
	}

	public virtual void SpawnShip(Vector3 pos, float angle)
	{
		GameObject go = (GameObject)Object.Instantiate(ShipData.GetPrefab(typeID), pos, Quaternion.Euler(0, angle, 0));
		ship = (Ship)go.GetComponent(typeof(Ship));
		ship.Init(this);
		go.SetActive(true);
	}

	// type,typeID,area,active,crew,b_level,b_day,guns,upgrade,name,size,cargo...,
	public virtual string GetSaveString()
	{
		string n = myName.Replace(',', ' ').Replace(';', ' ').Replace('|', ' ');
		return (int)type + "," + typeID + "," + area + "," + (activeShip ? 1 : 0) + "," + crew + "," + b_level + "," + b_day + ","
			+ guns + "," + upgrade.GetSaveString() + "," + n + "," + hold.GetSaveString();
	}

	public virtual void LoadFromString(string s)
	{
		string[] f = s.Split(',');
		type = (eManifest)int.Parse(f[0]);
		typeID = int.Parse(f[1]);
		area = int.Parse(f[2]);
		activeShip = f[3] == "1";
		crew = int.Parse(f[4]);
		b_level = int.Parse(f[5]);
		b_day = int.Parse(f[6]);
		guns = int.Parse(f[7]);
		upgrade = new Upgrade();
		upgrade.LoadFromString(f[8]);
		myName = f[9];
		hold = new CargoHold();
		hold.LoadFromStringTable(f, 10);
	}
}
