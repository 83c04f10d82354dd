/*
 * Static price, weight and icon tables for the cargo types, indexed by the integer value of
 * eCargo. Buy and sell prices start from per-type base arrays and are then adjusted by the town at
 * Player.area (expensive or cheap cargo) and by player upgrades. Map.GetLocation, Player and the
 * location's cheap/expensive picks are read on every call, so prices follow the player's current
 * area. CargoHold calls SellPrice, BuyPrice, IsExpensive, IsCheap, GetIcon and GetRandomCivilCargo
 * when it fills holds and draws shop buttons.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Cargo
{
	// Weight
	[System.NonSerialized]public static int[] weight = new int[]{1,1,1,1, 50,40,40,30,30,30, 60,50,50,40,1};

	// Buy Price
	[System.NonSerialized]public static int[] priceBcheap = new int[]{1,1,2,4,  8, 7, 7,10,11,12, 13, 14, 20, 21,1};
	[System.NonSerialized]public static int[] priceB      = new int[]{1,1,2,4, 10,10,12,18,19,20, 21, 22, 31, 33,1};

	// Sell Price
	[System.NonSerialized]public static int[] priceS      = new int[]{1,1,1,2,  6, 6, 7, 9,10,11, 12, 13, 21, 22,1};
	[System.NonSerialized]public static int[] priceSexp   = new int[]{1,1,1,2, 10, 9, 9,13,14,15, 15, 16, 24, 25,1};
	[System.NonSerialized]public static int[] priceSmug   = new int[]{1,1,1,2, 16,12,14,20,22,24, 27, 29, 36, 38,1};

	[System.NonSerialized]public static int hullRepairPrice = 2;
	[System.NonSerialized]public static int sailRepairPrice = 2;
	[System.NonSerialized]public static int cannonMountPrice = 10;
	[System.NonSerialized]public static int crewHirePrice = 2;

	[System.NonSerialized]public static eCargo firstPriceChangeCargo = eCargo.barrelTrap;
	[System.NonSerialized]public static int numPriceChangeCargo = 7;

    [System.NonSerialized]
    private static Material[] icon;

	public static int GetWeight(eCargo type, int num)
	{
		// Total weight is the per-unit weight times the count, so 3 units of a weight-50 type give
		// 150.
		return Cargo.weight[ (int)type] * num;	
	}

    public static Material GetIcon(eCargo type) { 
		// Every icon is loaded on the first call and cached. Each one is found by the enum name
		// under the "cargo/" resource folder.
		if (icon == null) {
			icon = new Material[(int)eCargo.num];
			for (eCargo i = 0; i < eCargo.num; i++)
				icon[(int)i] = (Material)Resources.Load("cargo/" +  i);
		}
        return icon[(int)type];
    }


	// random reachable cargo type for manual and automatic trade
    public static eCargo GetRandomCivilCargo()
    {
		// 0-2 tin bar, 3-5 copper bar, 6-20 metal tool, 21-35 crossbow, otherwise a uniform pick
		// of types barrelTrap to crossbow inclusive.
		int rnd = UnityEngine.Random.Range(0, 100); 
        // The integer Random.Range excludes its upper bound, so the +1 makes crossbow itself a
        // possible uniform pick.
        return (rnd < 3 ? eCargo.tinBar : (rnd < 6 ? eCargo.copperBar : (rnd < 21 ? eCargo.metalTool : (rnd < 36 ? eCargo.crossbow : (eCargo)UnityEngine.Random.Range((int)eCargo.barrelTrap, ((int)eCargo.crossbow) + 1) ))));
    }

	public static int BuyPrice(eCargo type)
	{
        Location location = Map.GetLocation(Player.area);

		int p = priceB[(int) type];

		// Types 0 to 3 always use the base price, with no town or upgrade modifiers.
		if ((int)type > 3)
		{ 
	        if (location && location.type == eLoc.town && location.GetExpensiveCargo() == type)
				p += 5;

	        // This check runs after the expensive one, so if a town marks the same type as both,
	        // the cheap table replaces the +5. Example for type 4: the base is 10, expensive makes
	        // it 15 and cheap makes it 8. sailTraining then lowers either result by 1.
	        if (location && location.type == eLoc.town && location.GetCheapCargo() == type)
				p = priceBcheap[(int) type];

			if (Player.upgrade.Has(eUpg.sailTraining))
				p--;
		}
		return p;
	}

	public static int SellPriceSmuggler(int type)
	{
		return (int) (priceSmug[type] * Player.SmugglerPriceMul());
	}

    public static bool IsExpensive(int type)
    {
        Location location = Map.GetLocation(Player.area);
		return (location && location.type == eLoc.town && (int)location.GetExpensiveCargo()==type);
    }

    public static bool IsCheap(int type)
    {
        Location location = Map.GetLocation(Player.area);
		return (location && location.type == eLoc.town && (int)location.GetCheapCargo()==type);
    }

	public static int SellPrice(int type)
	{
        Location location = Map.GetLocation(Player.area);
		int p = priceS[type];
		// For type 4 the base is 6. If it is expensive here it becomes 10, and with both bonuses
		// below it becomes 12. If it is cheap it becomes 1, and then neither bonus applies because
		// p is not above 5.
		if (type > 3)
		{ 
	        if (location && location.type == eLoc.town && (int)location.GetExpensiveCargo() == type)
				p = priceSexp[type];
	        
	       	if (location && location.type == eLoc.town && (int)location.GetCheapCargo() == type)
				p-= 5;

			if (Player.upgrade.Has(eUpg.tradeTraining) && p>5)
				p++;

			if (Player.IsNobleMerchant() && p>5)
				p++;
		}

		// The price is clamped to at least 1, because the cheap -5 can push a low base price to
		// zero or below.
		if (p<1)
			p = 1;

		return p;
	}

	public static string GetName(eCargo type)
	{
		return Trl.Get("tCargo_"+type);
	}
	public static string GetDescription(eCargo type)
	{
		return Trl.Get("tCargoD_"+type);
	}

	public static eCargo GetSmugglerCargo(int area)
	{
		// Area modulo 8 picks the cargo: 0 and 1 give tinBar, 2 and 3 give copperBar, 4 sailCloth,
		// 5 rum, 6 cannon and 7 cotton.
		int pick = area % 8;
		return (pick < 2 ? eCargo.tinBar : (pick < 4 ? eCargo.copperBar : (pick == 4 ? eCargo.sailCloth : (pick == 5 ? eCargo.rum : (pick == 6 ? eCargo.cannon : eCargo.cotton)))));
	}
}
