using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every ship at sea (each registers while enabled) and the searches the AI and the boarding and
/// fight screens make among them.
/// </summary>
[System.Serializable]
public class ShipsManager
{
	static List<Ship> ships = new List<Ship>();

	public static void Add(Ship s)
	{
		if (!ships.Contains(s))
			ships.Add(s);
	}

	public static void Remove(Ship s)
	{
		ships.Remove(s);
	}

	public static Ship[] GetShips()
	{
		ships.RemoveAll(s => !s);
		return ships.ToArray();
	}

	// Ships at war: never the same party, an allied one or a white flag; pirates and the player's
	// side fight everybody, the nations only them; multiplayer sides fight each other.
	static bool IsEnemy(eParty a, eParty b)
	{
		if (a == b || a == eParty.whiteFlag || b == eParty.whiteFlag || Party.GetFriend(a) == b)
			return false;
		if (Party.IsPirate(a) || Party.IsPirate(b) || a == eParty.player || b == eParty.player)
			return true;
		return (int)a >= (int)eParty.team0 || (int)b >= (int)eParty.team0;
	}

	static Ship Nearest(Ship from, float maxDist, System.Predicate<Ship> ok)
	{
		Ship best = null;
		float bestD = maxDist;
		foreach (Ship s in GetShips())
		{
			if (s == from || !s.IsAlive() || !s.gameObject.activeInHierarchy || !ok(s))
				continue;
			float d = (s.transform.position - from.transform.position).magnitude;
			if (d < bestD)
			{
				bestD = d;
				best = s;
			}
		}
		return best;
	}

	public static Ship FindNearestShipEnemyParty(Ship ship)
	{
		return Nearest(ship, 600, s => s.manifest != null && !ShipData.IsCargo(s.manifest.typeID) && IsEnemy(ship.party, s.party));
	}

	// Floating cargo, a struck flag, one's own ships and any ship that lies almost still.
	public static Ship FindShipToBoard(Ship ship, float maxDist)
	{
		return Nearest(ship, maxDist, s => s.manifest != null && (ShipData.IsCargo(s.manifest.typeID) || s.party == eParty.whiteFlag
			|| s.party == ship.party || s.GetSpeed() < 3));
	}

	// An enemy alongside: within 1.2 times the longer hull.
	public static Ship FindShipToFight(Ship ship)
	{
		Ship s = FindNearestShipEnemyParty(ship);
		if (s && (s.transform.position - ship.transform.position).magnitude < Mathf.Max(s.sizeV.z, ship.sizeV.z) * 1.2f)
			return s;
		return null;
	}
}
