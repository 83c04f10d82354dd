using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Player.special: repair kits, the purchased extras (remove ads, premium towns, premium houses;
/// set only when a purchase is granted) and the base under siege (-1 none). Saved with the player.
/// </summary>
[System.Serializable]
public class PlayerSpecial
{
	ObscuredInt repairKits = 0;
	bool removedAds;
	bool premiumTowns;
	bool premiumHouses;
	int baseUnderSiege = -1;

	public virtual void AddRepairKit(int n)
	{
		repairKits = Mathf.Max(0, GetRepairKitCount() + n);
	}

	public virtual int GetRepairKitCount()
	{
		return repairKits;
	}

	public virtual bool HasRemovedAds() { return removedAds; }
	public virtual void SetRemovedAds() { removedAds = true; GameAdsController.OnHasRemovedAds(); }
	public virtual bool HasPremiumTowns() { return premiumTowns; }
	public virtual void SetPremiumTowns() { premiumTowns = true; }
	public virtual bool HasPremiumHouses() { return premiumHouses; }
	public virtual void SetPremiumHouses() { premiumHouses = true; }

	public virtual int GetBaseUnderSiege() { return baseUnderSiege; }
	public virtual void SetBaseUnderSiege(int area) { baseUnderSiege = area; }
	public virtual void ClearBaseUnderSiege() { baseUnderSiege = -1; }

	public virtual string GetSaveString()
	{
		return GetRepairKitCount() + ":" + (removedAds ? 1 : 0) + ":" + (premiumTowns ? 1 : 0) + ":" + (premiumHouses ? 1 : 0) + ":" + baseUnderSiege;
	}

	public virtual void LoadFromString(string s)
	{
		string[] f = s.Split(':');
		repairKits = int.Parse(f[0]);
		removedAds = f[1] == "1";
		premiumTowns = f[2] == "1";
		premiumHouses = f[3] == "1";
		baseUnderSiege = int.Parse(f[4]);
	}
}
