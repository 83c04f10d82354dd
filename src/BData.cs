using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BData : MonoBehaviour
{
    [NonSerialized]
    public static int[] bPrice = new int[12]
    {
        100,
        150,
        200,
        150,
        200,
        250,
        300,
        200,
        400,
        500,
        600,
        220
    };
    [NonSerialized]
    public static int[] uPrice = new int[12]
    {
        100,
        100,
        150,
        100,
        150,
        200,
        300,
        300,
        400,
        500,
        600,
        170
    };
    [NonSerialized]
    public static eBuilding[] prevRequired = new eBuilding[13]
    {
        eBuilding.num,
        eBuilding.Warehouse,
        eBuilding.Shipyard,
        eBuilding.Warehouse,
        eBuilding.Farm,
        eBuilding.Warehouse,
        eBuilding.Rummaker,
        eBuilding.Warehouse,
        eBuilding.Warehouse,
        eBuilding.Warehouse,
        eBuilding.Warehouse,
        eBuilding.Shipyard,
        eBuilding.Warehouse
    };

    public static float CostMul()
    {
        // Each area step adds 25%: area 0 is 1.0, area 2 is 1.5.
        return (float) (1.0 + (double) Player.area * 0.25);
    }

    public static int BCost(eBuilding id)
    {
        // Upgrade 14 replaces the area multiplier with a flat 0.8 discount, even when the area
        // multiplier would be cheaper.
        return Player.upgrade.Has(14) ? (int) ((double) BData.bPrice[(int) id] * 0.800000011920929) : (int) ((double) BData.bPrice[(int) id] * (double) BData.CostMul());
    }

    public static int UCost(eBuilding id, int l)
    {
        // Each level past the first adds 80% of the base price. E.g. base 100 at level 3 gives 260
        // before the discount or area multiplier.
        int num = (int) ((double) BData.uPrice[(int) id] * (1.0 + ((double) l - 1.0) * 0.800000011920929));
        return Player.upgrade.Has(14) ? (int) ((double) num * 0.800000011920929) : (int) ((double) num * (double) BData.CostMul());
    }

    public static string GetName(eBuilding type)
    {
        string str = string.Empty;
        switch (type)
        {
            case eBuilding.Warehouse:
                str = Trl.Get("tWarehouse");
                break;
            case eBuilding.Lumbermill:
                str = Trl.Get("tLumbermill");
                break;
            case eBuilding.Rummaker:
                str = Trl.Get("tRummaker");
                break;
            case eBuilding.Sailmaker:
                str = Trl.Get("tSailmaker");
                break;
            case eBuilding.Farm:
                str = Trl.Get("tFarm");
                break;
            case eBuilding.Tavern:
                str = Trl.Get("tTavern");
                break;
            case eBuilding.Shipyard:
                str = Trl.Get("tShipyard");
                break;
            case eBuilding.Shop:
                str = Trl.Get("tShop");
                break;
            case eBuilding.Church:
                str = Trl.Get("tChurch");
                break;
            case eBuilding.Brothel:
                str = Trl.Get("tBrothel");
                break;
            case eBuilding.Casino:
                str = Trl.Get("tCasino");
                break;
            case eBuilding.Forge:
                str = Trl.Get("tForge");
                break;
        }
        return str;
    }

    public static eBuilding PrevRequired(eBuilding id)
    {
        // IDs past the table, such as num itself, need nothing built first.
        return (int) id >= BData.prevRequired.Length ? eBuilding.num : BData.prevRequired[(int) id];
    }

    public static bool CanUpgrade(eBuilding id, int l)
    {
        // Level cap is 3 by default, 5 with upgrade 23, 6 with upgrade 27, which overrides 23.
        return !Player.upgrade.Has(27) ? (!Player.upgrade.Has(23) ? l < 3 : l < 5) : l < 6;
    }

    public static void Upgrade(Manifest m)
    {
        ++m.b_level;
        // Only the warehouse (type 0) gains capacity, 1000 per level.
        if (m.typeID != 0)
            return;
        m.hold.ExpandBy(1000);
    }

    public static Manifest Construct(eBuilding id)
    {
        Manifest m = new Manifest();
        m.Init(eManifest.building, (int) id);
        m.b_level = 1;
        // The build day starts the weekly production clock.
        m.b_day = Player.day;
        if (m.typeID == 0)
        {
            // A new warehouse starts at 2000 capacity and empty.
            m.hold.Init(2000);
            m.hold.Clear();
        }
        return m;
    }

    public static int Production(eBuilding type)
    {
        int num = 1;
        switch (type)
        {
            case eBuilding.Warehouse:
                break;
            case eBuilding.Lumbermill:
                num = 2;
                break;
            case eBuilding.Rummaker:
                num = 2;
                break;
            case eBuilding.Sailmaker:
                num = 2;
                break;
            case eBuilding.Farm:
                num = 2;
                break;
            case eBuilding.Tavern:
                num = 10;
                break;
            case eBuilding.Shipyard:
                break;
            case eBuilding.Shop:
                num = 5;
                break;
            case eBuilding.Church:
                num = 3;
                break;
            case eBuilding.Brothel:
                num = 12;
                break;
            case eBuilding.Casino:
                num = 15;
                break;
            case eBuilding.Forge:
                num = 50;
                break;
        }
        return num;
    }

    public static int Production(Manifest m)
    {
        // Output grows by half the base per level: level 1 gives the base, level 3 gives double.
        // E.g. a tavern at level 2 yields floor(10 × 1.5) = 15.
        return Mathf.FloorToInt((float) BData.Production((eBuilding) m.typeID) * (float) (0.5 + (double) m.b_level * 0.5));
    }

    public static int ProdAmountOfType(Manifest m, int type)
    {
        // Only one cargo slot per workshop counts: e.g. type 2 yields in slot 3, type 11 in slot
        // 5, gold earners in slot 0; any other pairing returns 0.
        return m.typeID != 2 || type != 3 ? (m.typeID != 5 || type != 4 ? (m.typeID != 4 || type != 1 ? (m.typeID != 3 || type != 2 ? (m.typeID != 6 || type != 0 ? (m.typeID != 7 || type != 0 ? (m.typeID != 8 || type != 0 ? (m.typeID != 10 || type != 0 ? (m.typeID != 9 || type != 0 ? (m.typeID != 11 || type != 5 ? 0 : BData.Production(m)) : BData.Production(m)) : BData.Production(m)) : BData.Production(m)) : BData.Production(m)) : BData.Production(m)) : BData.Production(m)) : BData.Production(m)) : BData.Production(m)) : BData.Production(m);
    }

    public static int Progress(Manifest m)
    {
        // Percent of the current week elapsed; it can go past 100 until Process runs.
        return 100 * (Player.day - m.b_day) / 7;
    }

    public static Manifest Process(Manifest m)
    {
        // Types 0 and 1 produce nothing; returning null tells the caller no output was delivered.
        if (m.typeID == 0 || m.typeID == 1)
            return (Manifest) null;
        int num1 = 7;
        // Whole weeks since the last payout; leftover days carry over because b_day advances only
        // by full weeks. E.g. 16 days gives 2 weeks, b_day moves 14 and 2 days remain.
        int num2 = (Player.day - m.b_day) / num1;
        if (num2 < 1)
            return (Manifest) null;
        m.b_day += num1 * num2;
        int num3 = num2 * BData.Production(m);
        Manifest manifestInThisBase = Player.GetWarehouseManifestInThisBase();
        // With no warehouse here, the error is logged and returns before anything is paid out.
        if (manifestInThisBase == null)
        {
            Debug.LogError((object) RuntimeServices.op_Addition("Warehouse not found in area: ", (object) Player.area));
            return (Manifest) null;
        }
        switch (m.typeID)
        {
            case 2:
                manifestInThisBase.hold.Add(eCargo.wood, num3);
                break;
            case 3:
                manifestInThisBase.hold.Add(eCargo.cotton, num3);
                break;
            case 4:
                manifestInThisBase.hold.Add(eCargo.sailCloth, num3);
                break;
            case 5:
                manifestInThisBase.hold.Add(eCargo.rum, num3);
                break;
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                Player.AddGold(num3);
                break;
            case 11:
                manifestInThisBase.hold.Add(eCargo.ball, num3);
                break;
        }
        return m;
    }

    public static int GetShipyardRecycleCargoCount(Manifest m, eCargo item, int count)
    {
        // Only shipyards at level 2 or above change the count.
        if (m.type != eManifest.building || m.typeID != 1)
            return count;
        if (m.b_level < 2)
            return count;
        // Bonus of (level - 1) tenths of count, rounded down, but at least level - 1. E.g. level
        // 3, count 20 gives 22, count 5 gives 7.
        int num = count * (9 + m.b_level) / 10 - count;
        if (num < m.b_level - 1)
            num = m.b_level - 1;
        return count + num;
    }
}
