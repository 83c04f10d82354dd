using UnityEngine;

/// <summary>
/// The text lines that describe a ship's manifest in the shop, the ship book and the crew window.
/// </summary>
[System.Serializable]
public class Ship_Info
{
	public static string HullTextNum(Manifest m)
	{
		return "" + ShipData.Get(m.typeID).hull;
	}

	public static string SailTextNum(Manifest m)
	{
		return "" + ShipData.Get(m.typeID).sail;
	}

	// The hold's size, or what it carries over its size.
	public static string CargoTextNum(Manifest m, bool load)
	{
		return load ? m.hold.GetTotalWeight() + "/" + m.hold.GetSize() : "" + m.hold.GetSize();
	}

	// The crew needed to sail over the full crew.
	public static string CrewTextNum(Manifest m)
	{
		return ShipData.GetMinCrew(m.typeID) + "/" + ShipData.GetCrew(m);
	}

	public static string GunsTextNum(Manifest m)
	{
		return "" + m.GetTotalGunsCount();
	}

	public static string CrewText(Manifest m)
	{
		return Trl.Get("tCrew") + ": " + m.crew + "/" + ShipData.GetCrew(m) + "\n" + Trl.Get("tMinCrew") + ": " + ShipData.GetMinCrew(m.typeID);
	}
}
