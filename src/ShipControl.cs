using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's ships at sea: the one the player commands (the first of the fleet spawned, until
/// it sinks or strikes) and the others; also the first-person and spyglass eye on that ship.
/// </summary>
[System.Serializable]
public class ShipControl : MonoBehaviour
{
	static ShipControl instance;
	static Ship ship;
	static Ship[] ships = new Ship[0];
	static Vector3 lunetaDir = Vector3.forward;
	Transform looker;

	public virtual void Awake()
	{
		instance = this;
	}

	public static ShipControl Instance()
	{
		if (!instance)
			instance = (ShipControl)new GameObject("ShipControl").AddComponent(typeof(ShipControl));
		return instance;
	}

	static bool IsMine(Ship s)
	{
		return s.party == eParty.player || (MultiplayerGame.instance && Party.IsPlayer(s.party) && !s.IsMultiplayerClient());
	}

	public static void UpdateShips()
	{
		List<Ship> l = new List<Ship>();
		foreach (Ship s in ShipsManager.GetShips())
			if (s.IsAlive() && s.gameObject.activeInHierarchy && IsMine(s))
				l.Add(s);
		ships = l.ToArray();
		if (!ship || !l.Contains(ship))
		{
			ship = l.Count > 0 ? l[0] : null;
			// The eye starts at the new ship's rail, ready for the spyglass.
			if (ship)
				Instance().LunetaLooker(ship.transform.right);
		}
	}

	public static Ship GetShip()
	{
		if (!ship || !ship.IsAlive() || !IsMine(ship))
			UpdateShips();
		return ship;
	}

	public static Ship[] GetShips()
	{
		UpdateShips();
		return ships;
	}

	// The point the camera orbits: the middle of the ship at half mast height.
	public static Transform GetShipCameraCenter()
	{
		Ship s = GetShip();
		if (!s)
			return null;
		Transform c = s.transform.Find("CameraCenter");
		if (!c)
		{
			c = new GameObject("CameraCenter").transform;
			c.parent = s.transform;
			c.localPosition = new Vector3(0, s.sizeV.y * 0.3f, 0);
			c.localRotation = Quaternion.identity;
		}
		return c;
	}

	// The eye on deck, looking along forward.
	public virtual void UpdateLooker(Vector3 forward)
	{
		Ship s = GetShip();
		if (!s)
			return;
		Eye(s).position = s.transform.position + s.transform.up * 3 + s.transform.forward * s.sizeV.z * 0.2f;
		looker.rotation = Quaternion.LookRotation(forward);
	}

	public virtual Transform Looker()
	{
		Ship s = GetShip();
		return s ? Eye(s) : looker;
	}

	// The spyglass is held at the rail on the side given.
	public virtual void LunetaLooker(Vector3 side)
	{
		Ship s = GetShip();
		if (!s)
			return;
		Eye(s).position = s.transform.position + s.transform.up * 3 + side.normalized * s.sizeV.x * 0.5f;
		looker.rotation = Quaternion.LookRotation(lunetaDir);
	}

	public static void UpdateLunetaLooker(Vector3 dir)
	{
		lunetaDir = dir;
		if (instance && instance.looker)
			instance.looker.rotation = Quaternion.LookRotation(dir);
	}

	// The HUD's fire and ammo buttons send these to this object; the commanded ship acts.
	public virtual void Fire(batteryDirection d)
	{
		Ship s = GetShip();
		if (s)
			s.Fire(d);
	}

	public virtual void SetAmmoAll(eAmmo a)
	{
		Ship s = GetShip();
		if (s)
			s.SetAmmoAll(a);
	}

	// The eye is also where the camera's spyglass looks from.
	Transform Eye(Ship s)
	{
		if (!looker)
			CameraMovement.zoomFrom = looker = new GameObject("Looker").transform;
		if (looker.parent != s.transform)
			looker.parent = s.transform;
		return looker;
	}
}
