/*
 * Holds a ship's stats and derives its identity from the GameObject's name. Awake parses the name,
 * picks a purpose and applies per-type offsets from ShipData. Guns are stored per direction in a
 * four-slot array that SetGuns creates. The price and gun totals read that array, and the dead
 * angle shrinks with board upgrades.
 */
using UnityEngine;
using ArrayExt;

[System.Serializable]
public class ShipDataElement : MonoBehaviour
{
	public int id;
	public eShipType type = eShipType.cutter;
	eShipPurpose purpose;
	public Vector3 speed;
	
	public int Crew;
	public float deadAngle = 20;

	int portFee = 1;
	
	public int hull = 15;
	public int sail = 10;
	public int cargo = 8;
		
	int[] guns;
	
	public eUpgrade[] upgrade;
	public eUpgrade[] blockUpgrade;
	
	GameObject prefab;
	
	public virtual void Awake()
	{
		// Names ending in ')', such as Unity clones, skip this, so they keep the default id,
		// purpose and port fee, and prefab stays null.
		if (this.name[this.name.Length-1] != ')')
		{
			prefab = gameObject;
		string[] parts = this.gameObject.name.Split('_');
		// The id is the segment after the last '_', so "cutter_12" gives 12.
		id = int.Parse(parts[parts.Length-1]);
		
			// Purpose uses the raw id before the type offset: cargo type wins, then under 50 is
			// civil, 50 to 79 military, and 80 and up premium.
			if (type == eShipType.cargo) purpose = eShipPurpose.cargo;
			else if (id < 50) purpose = eShipPurpose.civil;
			else if (id < 80) purpose = eShipPurpose.military; 
			else 	purpose = eShipPurpose.premium;
		
			id += ShipData.shipTypeID[(int)type];
			portFee = ShipData.portFee[(int)type];
		}
		
		
	}
	
	public virtual bool HasUpgrade(eUpgrade upg)
	{
		if (upgrade != null)
		foreach(eUpgrade u in upgrade)
			if (u == upg)
				return true;
		
		return false;
	}
	
	public virtual GameObject GetPrefab()
	{
		return prefab;
	}
	
	public virtual int GetPortFee()
	{
		return portFee;
	}
	
	public virtual eShipPurpose GetPurpose()
	{
		return purpose;
	}
	
	public virtual float GetDeadAngleCos(Manifest m)
	{
		// Converts degrees to radians, so the default 20 gives about 0.94.
		return Mathf.Cos(GetDeadAngle(m) * Mathf.PI / 180.0f);
	}
	
	public virtual float GetDeadAngle(Manifest m)
	{
		if (m == null)
			return deadAngle;
		
		// board2 is checked first, so it wins: 20 becomes 18, while board1 alone gives 19.
		if (m.upgrade.Has(eUpgrade.board2))
			return deadAngle * 0.9f;
		else if (m.upgrade.Has(eUpgrade.board1))
			return deadAngle * 0.95f;

		return deadAngle;
	}
	
	
	public virtual void SetGuns(int dir, int count)
	{
		if (guns == null)
			guns = new int[4];
	
		// dir must be 0 to 3.
		guns[dir] = count;
	}
	
	public virtual int GetGunsCount(int dir)
	{
		// SetGuns must have run first, since guns is created there.
		return guns[dir];
	}	
	
	public virtual int GetGuns(int dir)
	{
		return guns[dir];
	}
	
	public virtual int GetTotalGunsCount(bool front, bool back)
	{
		// Slots 0 and 1 always count; slots 2 and 3 count only when requested.
		int count = guns[0]+guns[1];
		
		if (front)
			count += guns[2];
		
		if (back)
			count += guns[3];
		
		return count;
	}
	
	public virtual int GetInitialTotalGunsCount()
	{
		return GetTotalGunsCount(HasUpgrade(eUpgrade.cannonFront), HasUpgrade (eUpgrade.cannonBack));
	}
	
	public virtual bool HasBlockedUpgrade(eUpgrade bu)
	{
		if (blockUpgrade != null)
			foreach(eUpgrade u in blockUpgrade)
			if (u == bu)
				return true;
		
		return false;
	}
	
	public virtual int GetBuildPrice()
	{
		// Integer division: hull 15, sail 10, no guns, cargo 8 gives (30+20+0+0)*5 = 250.
		return (hull *2 + sail *2 + GetTotalGunsCount(true, true) * 10 + cargo/25) * 5;
	}
	
	public virtual void Main() {}
}
