/*
 * Static building rules: prices, prerequisites, level caps, names and weekly output. Construct
 * creates a building manifest at level 1 and records the current day in b_day. Upgrade raises
 * b_level. Process later turns the whole weeks elapsed since b_day into warehouse cargo or player
 * gold, scaled by level through Production. Costs read Player.area and Player.upgrade when they
 * are called, so the same building can cost a different amount in another area.
 */
using System;
using UnityEngine;

[Serializable]
public class BData : MonoBehaviour
{
    /// <summary>
    /// Base construction prices, indexed by the eBuilding value cast to int. BCost scales them and
    /// truncates the result to int.
    /// </summary>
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
    /// <summary>
    /// Base upgrade prices, indexed the same way. UCost adds 80% of the base for each level above 1
    /// before it applies the area or builder factor.
    /// </summary>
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
    /// <summary>
    /// Building returned by PrevRequired for each eBuilding index. This table holds 13 entries,
    /// while each price table holds 12.
    /// </summary>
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

    /// <summary>
    /// Each area step adds 25% to costs: area 0 gives 1.0 and area 2 gives 1.5.
    /// </summary>
    public static float CostMul()
    {
        return (float) (1.0 + Player.area * 0.25);
    }

    /// <summary>
    /// The result is truncated after scaling: a base price of 200 costs 300 in area 2, or 160 with
    /// the builder upgrade.
    /// </summary>
    public static int BCost(eBuilding id)
    {
        // The builder skill replaces the area multiplier with a flat 0.8 discount, even when the area
        // multiplier would be cheaper.
        return Player.upgrade.Has(eUpg.builder) ? (int) (bPrice[(int) id] * 0.8f) : (int) (bPrice[(int) id] * CostMul());
    }

    public static int UCost(eBuilding id, int level)
    {
        // Level 1 pays the base price, and each further level adds 0.8 of it: a base of 150 at
        // level 3 gives 150 × 2.6 = 390.
        int price = (int) (uPrice[(int) id] * (1.0 + (level - 1.0) * 0.8f));
        // The final factor works as in BCost: 390 in area 1 becomes 487 after truncation, or 312
        // with builder.
        return Player.upgrade.Has(eUpg.builder) ? (int) (price * 0.8f) : (int) (price * CostMul());
    }

    public static string GetName(eBuilding type)
    {
        // Types without a case, such as eBuilding.num, return this empty string.
        string name = string.Empty;
        switch (type)
        {
            case eBuilding.Warehouse:
                name = Trl.Get("tWarehouse");
                break;
            case eBuilding.Lumbermill:
                name = Trl.Get("tLumbermill");
                break;
            case eBuilding.Rummaker:
                name = Trl.Get("tRummaker");
                break;
            case eBuilding.Sailmaker:
                name = Trl.Get("tSailmaker");
                break;
            case eBuilding.Farm:
                name = Trl.Get("tFarm");
                break;
            case eBuilding.Tavern:
                name = Trl.Get("tTavern");
                break;
            case eBuilding.Shipyard:
                name = Trl.Get("tShipyard");
                break;
            case eBuilding.Shop:
                name = Trl.Get("tShop");
                break;
            case eBuilding.Church:
                name = Trl.Get("tChurch");
                break;
            case eBuilding.Brothel:
                name = Trl.Get("tBrothel");
                break;
            case eBuilding.Casino:
                name = Trl.Get("tCasino");
                break;
            case eBuilding.Forge:
                name = Trl.Get("tForge");
                break;
        }
        return name;
    }

    public static eBuilding PrevRequired(eBuilding id)
    {
        // Ids at or beyond the table length return eBuilding.num instead of indexing out of range.
        return (int) id >= prevRequired.Length ? eBuilding.num : prevRequired[(int) id];
    }

    public static bool CanUpgrade(eBuilding id, int level)
    {
        // Level cap is 3 by default, 5 with architect1, 6 with architect2, which overrides architect1.
        return !Player.upgrade.Has(eUpg.architect2) ? (!Player.upgrade.Has(eUpg.architect1) ? level < 3 : level < 5) : level < 6;
    }

    public static void Upgrade(Manifest m)
    {
        // Raises the level with no cap or cost check, since CanUpgrade and UCost are separate
        // calls.
        ++m.b_level;
        if (m.typeID != (int) eBuilding.Warehouse)
            return;
        // Warehouses also enlarge their hold by 1000 for each level gained.
        m.hold.ExpandBy(1000);
    }

    public static Manifest Construct(eBuilding id)
    {
        Manifest m = new Manifest();
        m.Init(eManifest.building, (int) id);
        // Starting at level 1 with b_day set to today begins the weekly clock that Progress and
        // Process measure from.
        m.b_level = 1;
        m.b_day = Player.day;
        if (m.typeID == (int) eBuilding.Warehouse)
        {
            // A new warehouse gets a hold of 2000, emptied before use.
            m.hold.Init(2000);
            m.hold.Clear();
        }
        return m;
    }

    public static int Production(eBuilding type)
    {
        // Base output per week at level 1. Process pays it as cargo for workshops and as gold for
        // earners. Types with no case, including Warehouse and Shipyard, stay at 1.
        int amount = 1;
        switch (type)
        {
            case eBuilding.Warehouse:
                break;
            case eBuilding.Lumbermill:
                amount = 2;
                break;
            case eBuilding.Rummaker:
                amount = 2;
                break;
            case eBuilding.Sailmaker:
                amount = 2;
                break;
            case eBuilding.Farm:
                amount = 2;
                break;
            case eBuilding.Tavern:
                amount = 10;
                break;
            case eBuilding.Shipyard:
                break;
            case eBuilding.Shop:
                amount = 5;
                break;
            case eBuilding.Church:
                amount = 3;
                break;
            case eBuilding.Brothel:
                amount = 12;
                break;
            case eBuilding.Casino:
                amount = 15;
                break;
            case eBuilding.Forge:
                amount = 50;
                break;
        }
        return amount;
    }

    public static int Production(Manifest m)
    {
        // Output scales by 0.5 + 0.5 × level, so level 1 gives the base and level 3 doubles it. A
        // level 2 church makes 3 × 1.5 = 4.5, floored to 4.
        return Mathf.FloorToInt(Production((eBuilding) m.typeID) * (0.5f + m.b_level * 0.5f));
    }

    public static int ProdAmountOfType(Manifest m, int slot)
    {
        // Only one cargo slot per workshop counts: e.g. a lumbermill yields in slot 3, a forge in slot
        // 5, gold earners in slot 0; any other pairing returns 0.
        return m.typeID != (int) eBuilding.Lumbermill || slot != 3 ? (m.typeID != (int) eBuilding.Rummaker || slot != 4 ? (m.typeID != (int) eBuilding.Sailmaker || slot != 1 ? (m.typeID != (int) eBuilding.Farm || slot != 2 ? (m.typeID != (int) eBuilding.Tavern || slot != 0 ? (m.typeID != (int) eBuilding.Shop || slot != 0 ? (m.typeID != (int) eBuilding.Church || slot != 0 ? (m.typeID != (int) eBuilding.Casino || slot != 0 ? (m.typeID != (int) eBuilding.Brothel || slot != 0 ? (m.typeID != (int) eBuilding.Forge || slot != 5 ? 0 : Production(m)) : Production(m)) : Production(m)) : Production(m)) : Production(m)) : Production(m)) : Production(m)) : Production(m)) : Production(m)) : Production(m);
    }

    public static int Progress(Manifest m)
    {
        // Gives the percent of the current week elapsed, using integer division: 3 days after
        // b_day gives 300 / 7 = 42. It passes 100 while whole weeks remain unprocessed.
        return 100 * (Player.day - m.b_day) / 7;
    }

    public static Manifest Process(Manifest m)
    {
        // Warehouses and shipyards never produce, so they return null like a building whose week
        // is not yet complete.
        if (m.typeID == (int) eBuilding.Warehouse || m.typeID == (int) eBuilding.Shipyard)
            return null;
        int daysPerWeek = 7;
        int weeks = (Player.day - m.b_day) / daysPerWeek;
        if (weeks < 1)
            return null;
        // b_day advances by whole weeks only, so leftover days are kept. For example, 10 elapsed
        // days pay for one week and leave 3 toward the next.
        m.b_day += daysPerWeek * weeks;
        // Output for several missed weeks is paid in one batch.
        int amount = weeks * Production(m);
        // Every producer, gold earners included, needs a warehouse in the current base. Without
        // one, the method logs an error and returns null.
        Manifest warehouse = Player.GetWarehouseManifestInThisBase();
        if (warehouse == null)
        {
            Debug.LogError("Warehouse not found in area: " + Player.area);
            return null;
        }
        switch (m.typeID)
        {
            case (int) eBuilding.Lumbermill:
                warehouse.hold.Add(eCargo.wood, amount);
                break;
            case (int) eBuilding.Farm:
                warehouse.hold.Add(eCargo.cotton, amount);
                break;
            case (int) eBuilding.Sailmaker:
                warehouse.hold.Add(eCargo.sailCloth, amount);
                break;
            case (int) eBuilding.Rummaker:
                warehouse.hold.Add(eCargo.rum, amount);
                break;
            case (int) eBuilding.Tavern:
            case (int) eBuilding.Shop:
            case (int) eBuilding.Church:
            case (int) eBuilding.Brothel:
            case (int) eBuilding.Casino:
                // Gold earners pay the player directly instead of adding to the warehouse hold.
                Player.AddGold(amount);
                break;
            case (int) eBuilding.Forge:
                warehouse.hold.Add(eCargo.ball, amount);
                break;
        }
        // A non-null result signals that output was delivered.
        return m;
    }

    public static int GetShipyardRecycleCargoCount(Manifest m, eCargo item, int count)
    {
        // Any manifest other than a shipyard building returns the count unchanged, and so does a
        // shipyard below level 2.
        if (m.type != eManifest.building || m.typeID != (int) eBuilding.Shipyard)
            return count;
        if (m.b_level < 2)
            return count;
        // The bonus is count × (level − 1) / 10 with integer division, raised to at least level −
        // 1. For example, 25 items at level 3 give 30, and 5 items at level 3 give 7.
        int bonus = count * (9 + m.b_level) / 10 - count;
        if (bonus < m.b_level - 1)
            bonus = m.b_level - 1;
        return count + bonus;
    }
}
