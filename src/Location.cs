using UnityEngine;

// A place on the world map (a line of Resources/World/Locations): a base or island, a town
// with its cheap and expensive goods, or a treasure island. Positions are in miles.
[System.Serializable]
public class Location : UnityEngine.Object
{
	public int area;
	public int map;
	public string lName;
	public eLoc type;
	public Vector2 pos;
	public eParty party;
	public eParty originalParty;
	public eCargo cheapCargo = eCargo.num;
	public eCargo expensiveCargo = eCargo.num;
	public bool hiddenTown;

	public virtual string GetName()
	{
		return Trl.Get(lName);
	}

	public virtual Vector3 Pos()
	{
		return new Vector3(pos.x, pos.y, 0);
	}

	public virtual eCargo GetCheapCargo()
	{
		return cheapCargo;
	}

	public virtual eCargo GetExpensiveCargo()
	{
		return expensiveCargo;
	}

	public virtual void RestoreOriginalParty()
	{
		party = originalParty;
	}
}
