// The example host doing Unity's part: the prefabs and materials that the code loads by name (Resources.Load), as blank art.
using System;
using UnityEngine;
using static Scenes;
using Object = UnityEngine.Object;

public static class Prefabs
{
	static bool done;
	const int FireLayer = 16;

	public static void Register()
	{
		Ships.Dress();
		if (done) return;
		done = true;
		EngineHost.AssetMode = true;
		try
		{
			Add<RemoveWhenNoSmoke>(Reg("Shoot_BigSmoke", Blank("Shoot_BigSmoke")));
			GameObject expl = Blank("ExplCannon");
			expl.AddComponent<AudioSource>();
			Add<RandomPitch>(expl);
			Reg("ExplCannon", expl);
			GameObject water = Reg("ExplWater", Blank("ExplWater"));
			string[] balls = { "Ball", "Ball_Chain", "Ball_Crew", "Ball_Expl" };
			for (int i = 0; i < 4; i++)
			{
				CannonBall c = Add<CannonBall>(Ball(balls[i]));
				c.ammo = (eCargo)i;
				c.waterExpl = water; c.expl = c.sailExpl = expl;
			}
			CannonBall_Mortar m = Add<CannonBall_Mortar>(Ball("Ball_Mortar"));
			m.waterExpl = water; m.expl = expl;

			GameObject icon = Blank("cargo_icon");
			icon.AddComponent<BoxCollider>();
			Add<MUI_Button>(icon);
			Text(icon, "Text");
			Reg("cargo/cargo_icon", icon);
			for (eCargo c = 0; c < eCargo.num; c++) EngineHost.RegisterAsset("cargo/" + c, Mat("cargo_" + c));
			EngineHost.RegisterAsset("cargo/crew", Mat("cargo_crew"));
			EngineHost.RegisterAsset("cargo/cannon", Mat("cargo_cannon"));
			for (int i = 0; i < 3; i++) EngineHost.RegisterAsset("Materials/Hull_" + i, Mat("Hull_" + i));
			for (int i = 0; i < 2; i++) EngineHost.RegisterAsset("Materials/Wood_rig_" + i, Mat("Wood_rig_" + i));

			Reg("Area/OpenWorldTown", Land("OpenWorldTown", 120, 2));
			Reg("Area/OpenWorldTownHidden", Land("OpenWorldTownHidden", 80, 1));
			Reg("Area/OpenWorldIsland", Land("OpenWorldIsland", 60, 3));
			Reg("Area/OpenWorldTreasureIsland", Land("OpenWorldTreasureIsland", 40, 2));
			foreach (string trap in new[] { "BarrelTrap", "OilTrap" })
			{
				GameObject t = Reg(trap, Blank(trap));
				t.layer = 17;
				t.AddComponent<SphereCollider>().isTrigger = true;
			}
			GameObject sailor = Blank("FloatingSailor");
			sailor.AddComponent<BoxCollider>();
			Reg("FloatingSailor", sailor);
			// The floating crate is the cargo class ship (ShipData's prefab 1901), as a live copy.
			GameObject crate = (GameObject)Object.Instantiate(ShipData.GetPrefab(1901));
			crate.name = "FloatingCrate";
			// Nobody's: it flies the white flag from the start, before its Start runs.
			crate.GetComponent<Ship>().party = eParty.whiteFlag;
			crate.SetActive(true);
			Reg("FloatingCrate", crate);
		}
		finally { EngineHost.AssetMode = false; }
	}

	static GameObject Reg(string path, GameObject go)
	{
		EngineHost.RegisterAsset(path, go);
		return go;
	}

	// A prefab with blank art and nothing else (effects, wrecks).
	public static GameObject Blank(string name)
	{
		bool mode = EngineHost.AssetMode;
		EngineHost.AssetMode = true;
		GameObject go = Art(new GameObject(name));
		EngineHost.AssetMode = mode;
		return go;
	}

	// A cannon ball: it flies itself; its trigger hits the ships' zones.
	static GameObject Ball(string name)
	{
		GameObject go = Reg(name, Blank(name));
		go.layer = FireLayer;
		go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>().radius = 0.5f;
		return go;
	}

	// A piece of land on the Island layer (OpenWorldGenerator keeps ships off it), with palms.
	static GameObject Land(string name, float size, int palms)
	{
		GameObject go = Blank(name);
		go.layer = LayerMask.NameToLayer("Island");
		BoxCollider bc = go.AddComponent<BoxCollider>();
		bc.size = new Vector3(size, 20, size);
		for (int i = 0; i < palms; i++)
		{
			GameObject p = Child(go, "Palm" + i);
			p.transform.localPosition = new Vector3(i * 10 - 10, 2, 5);
			Add<RandomIsland>(p);
		}
		return go;
	}

	// The house block that TownGenerator copies for every house, with its part templates (inactive).
	public static GameObject House()
	{
		GameObject go = Blank("HouseBlock");
		Fill(Add<HouseGenerator>(go));
		foreach (Transform t in go.transform) t.gameObject.SetActive(false);
		return go;
	}
}

// The ship prefabs: ShipData makes each one from the ship types data (its data, Ship, ShipAI and the hit zones);
// the example adds the blank art that the ship scripts read: hull, rudder, shadow, flag, sails with yards,
// the batteries with their cannons and the mortar.
public static class Ships
{
	static GameObject shoot, shootLow, shootDistant, destroyed;

	public static void Dress()
	{
		if (!shoot)
		{
			shoot = Prefabs.Blank("Shoot"); shootLow = Prefabs.Blank("ShootLow");
			shootDistant = Prefabs.Blank("ShootDistant"); destroyed = Prefabs.Blank("CannonDestroyed");
		}
		for (int i = 0; i < ShipData.GetShipsCount(); i++)
		{
			GameObject p = ShipData.GetPrefab(ShipData.GetIDByIndex(i));
			if (p.transform.Find("Hull")) continue;
			ShipDataElement d = p.GetComponent<ShipDataElement>();
			Ship s = p.GetComponent<Ship>();
			float len = s.sizeV.z, w = s.sizeV.x;
			s.hullForDestruction = Child(p, "Hull").GetComponent<MeshRenderer>();
			if (d.type == eShipType.cargo) continue;
			GameObject rudder = Child(p, "Rudder");
			rudder.transform.localPosition = new Vector3(0, 0, -len / 2);
			Add<Steer>(rudder);
			Add<ShipShadow>(Child(p, "Shadow"));
			Add<Flag>(Child(p, "Flag")).transform.localPosition = new Vector3(0, s.sizeV.y, 0);
			Add<WarningSign>(Child(p, "WarningSign", true, false));
			Sail(p, RigSegment.bow, SailType.trapez, len * 0.35f, s.sizeV.y * 0.5f);
			Sail(p, RigSegment.main, SailType.square, 0, s.sizeV.y * 0.7f);
			Sail(p, RigSegment.stern, SailType.gafel, -len * 0.3f, s.sizeV.y * 0.5f);
			Battery(p, batteryDirection.right, d.GetGuns((int)batteryDirection.right), new Vector3(w / 2, 1.5f, 0), 90, len);
			Battery(p, batteryDirection.front, d.GetGuns((int)batteryDirection.front), new Vector3(0, 1.5f, len / 2), 0, w);
			Battery(p, batteryDirection.back, d.GetGuns((int)batteryDirection.back), new Vector3(0, 1.5f, -len / 2), 180, w);
			Mortar m = Add<Mortar>(Child(p, "Mortar"));
			m.pos = Child(m.gameObject, "Pos", false).transform;
			m.shoot = shoot;
		}
	}

	static void Sail(GameObject ship, RigSegment seg, SailType type, float z, float y)
	{
		GameObject go = Child(ship, "Sail_" + seg);
		go.transform.localPosition = new Vector3(0, y, z);
		Add<RigElement>(go).segment = seg;
		Add<Yard>(go).sailType = type;
	}

	// Cannons stand along the battery's x axis, the battery facing out of the ship.
	static void Battery(GameObject ship, batteryDirection dir, int guns, Vector3 pos, float yaw, float length)
	{
		if (guns <= 0) return;
		GameObject b = Child(ship, "Battery_" + dir);
		b.transform.localPosition = pos;
		b.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		Add<CannonBattery>(b).dir = dir;
		for (int i = 0; i < guns; i++)
		{
			GameObject c = Child(b, "Cannon" + i);
			c.transform.localPosition = new Vector3(guns < 2 ? 0 : (i - (guns - 1) / 2f) * length * 0.7f / (guns - 1), 0, 0);
			c.transform.localRotation = Quaternion.identity;
			Cannon k = Add<Cannon>(c);
			k.pos = Child(c, "Pos", false).transform;
			k.shoot = shoot; k.shootLow = k.shootLow2 = shootLow; k.shootDistant = shootDistant; k.destroyed = destroyed;
		}
	}
}
