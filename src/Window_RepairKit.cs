/// <summary>
/// Shows repair resources and options for the player's current ship and performs repairs with wood,
/// sail cloth, cannons or repair kits. ShowText caches the ship and its manifest, which RepairHull,
/// RepairSail and MountCannon rely on. It also refreshes the labels after each successful action.
/// In a multiplayer game, wood, sail and kit uses are counted per ship against configured limits
/// and reported to the game instance.
/// </summary>
[System.Serializable]
public class Window_RepairKit : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Even indices hold counts (wood, sail cloth, cannons, repair kits), and the odd index after
    /// each holds that item's status message.
    /// </summary>
    public UnityEngine.TextMesh[] text;
    Manifest m;
    Ship ship;
    public virtual void OnEnable()
    {
        ShowText();
    }
    public virtual void ShowText()
    {
        ship = ShipControl.GetShip();
        m = ship.manifest;
        text[0].text = m.hold.GetCount(eCargo.wood).ToString();
        text[2].text = m.hold.GetCount(eCargo.sailCloth).ToString();
        text[4].text = m.hold.GetCount(eCargo.cannon).ToString();
        text[6].text = Player.special.GetRepairKitCount().ToString();
        // The multiplayer limit message takes priority over the upgrade check, so a player at the
        // limit sees it even with the upgrade.
        if (MultiplayerGame.instance && ship.usedWoodCraft >= MultiplayerConfig.maxUsedRepairWoodCraft)
            text[1].text = Trl.GetFormat("tRepairsWoodUsedLimitInMultiplayerGame", MultiplayerConfig.maxUsedRepairWoodCraft.ToString());
        else if (Player.upgrade.Has(eUpg.repairHull))
            text[1].text = Trl.Get("tRepairsWood");
        else
            text[1].text = Trl.Get("tRepairsWoodNo");
        if (MultiplayerGame.instance && ship.usedSailCraft >= MultiplayerConfig.maxUsedRepairSailCraft)
            text[3].text = Trl.GetFormat("tRepairsSailUsedLimitInMultiplayerGame", MultiplayerConfig.maxUsedRepairSailCraft.ToString());
        else if (Player.upgrade.Has(eUpg.repairSail))
            text[3].text = Trl.Get("tRepairsSail");
        else
            text[3].text = Trl.Get("tRepairsSailNo");
        if (Player.upgrade.Has(eUpg.mountCannon))
            text[5].text = Trl.Get("tRepairsCannon");
        else
            text[5].text = Trl.Get("tRepairsCannonNo");
        if (MultiplayerGame.instance && ship.usedRepairKits >= MultiplayerConfig.maxUsedRepairKits)
            text[7].text = Trl.GetFormat("tRepairsRapairKitUsedLimitInMultiplayerGame", MultiplayerConfig.maxUsedRepairKits.ToString());
        else if (Player.special.GetRepairKitCount() < 1)
            text[7].text = Trl.Get("tRepairsRapairKitNo");
        else
            text[7].text = Trl.Get("tRepairsRapairKit");
    }
    public virtual void RepairNow()
    {
        Ship ship = ShipControl.GetShip();
        if (Player.special.GetRepairKitCount() < 1)
            return;
        if (MultiplayerGame.instance && ship.usedRepairKits >= MultiplayerConfig.maxUsedRepairKits)
            return;
        // Sums both hull and both sail conditions. A kit is spent only when the total is below
        // 3.95, so 1 + 1 + 1 + 0.94 = 3.94 uses one, but 1 + 1 + 1 + 0.96 does not.
        float condition = ship.HullCondition(true) +
        ship.HullCondition(false) +
        ship.SailConditionFront() +
        ship.SailConditionBack();
        if (condition < 3.95f)
        {
            Player.special.AddRepairKit(-1);
            ship.usedRepairKits = ship.usedRepairKits + 1;
            if (MultiplayerGame.instance)
                MultiplayerGame.instance.OnUsedRepairKit(ship);
            // A single kit repairs all four parts by 1000 each.
            ship.RepairHull(true, 1000);
            ship.RepairHull(false, 1000);
            ship.RepairSail(true, 1000);
            ship.RepairSail(false, 1000);
            ShowText();
        }
    }
    public virtual void RepairHull()
    {
        // Needs the ship cached by ShowText, repairHull and at least one wood.
        if (!ship || !Player.upgrade.Has(eUpg.repairHull) || m.hold.GetCount(eCargo.wood) < 1)
            return;
        if (MultiplayerGame.instance && ship.usedWoodCraft >= MultiplayerConfig.maxUsedRepairWoodCraft)
            return;
        float f1 = ship.HullCondition(true);
        float f2 = ship.HullCondition(false);
        if (f1 < 1 || f2 < 1)
        {
            // The use is counted and reported, and one wood is spent before repairing. This
            // happens once per call, however many of the five passes repair something.
            ship.usedWoodCraft = ship.usedWoodCraft + 1;
            if (MultiplayerGame.instance)
                MultiplayerGame.instance.OnUsedRepairWoodCraft(ship);
            m.hold.Add(eCargo.wood, -1);
            // Runs five single-unit passes, each re-reading both conditions. A pass calls
            // RepairHull(false, 1) when the true-side reading is the lower or equal one and below
            // 1. Otherwise it calls RepairHull(true, 1) when the false-side reading is lower and
            // below 1. Once both reach 1 it does nothing.
            for (int i = 0; i < 5; i++)
            {
                f1 = ship.HullCondition(true);
                f2 = ship.HullCondition(false);
                if (f1 <= f2 && (f1 < 1))
                    ship.RepairHull(false, 1);
                else if ((f2 <= f1) && (f2 < 1))
                    ship.RepairHull(true, 1);
            }
            ShowText();
        }
    }
    public virtual void RepairSail()
    {
        if (!ship || !Player.upgrade.Has(eUpg.repairSail) || m.hold.GetCount(eCargo.sailCloth) < 1)
            return;
        if (MultiplayerGame.instance && ship.usedSailCraft >= MultiplayerConfig.maxUsedRepairSailCraft)
            return;
        // Works like RepairHull but with sail cloth: the front sail reading takes the first slot
        // and the back sail the second, in the same five-pass loop.
        float f1 = ship.SailConditionFront();
        float f2 = ship.SailConditionBack();
        if (f1 < 1 || f2 < 1)
        {
            ship.usedSailCraft = ship.usedSailCraft + 1;
            if (MultiplayerGame.instance)
                MultiplayerGame.instance.OnUsedRepairSailCraft(ship);
            m.hold.Add(eCargo.sailCloth, -1);
            for (int i = 0; i < 5; i++)
            {
                f1 = ship.SailConditionFront();
                f2 = ship.SailConditionBack();
                if (f1 <= f2 && (f1 < 1))
                    ship.RepairSail(false, 1);
                else if ((f2 <= f1) && (f2 < 1))
                    ship.RepairSail(true, 1);
            }
            ShowText();
        }
    }
    public virtual void MountCannon()
    {
        if (!ship || !Player.upgrade.Has(eUpg.mountCannon) || m.hold.GetCount(eCargo.cannon) < 1)
            return;
        var sd = ShipData.Get(m.typeID);
        bool front = m.upgrade.Has(eUpgrade.cannonFront);
        bool back = m.upgrade.Has(eUpgrade.cannonBack);
        int guns = m.GetTotalGunsCount();
        // The full gun count depends on the ship type and the cannonFront and cannonBack upgrades.
        int fullLoad = sd.GetTotalGunsCount(front, back);
        // Mounts one cannon and takes one from the hold per call, only while the manifest's guns
        // are below the full load. With 6 of 8 guns, two calls fill it.
        if (guns < fullLoad)
        {
            ship.RepairCannons(1);
            m.hold.Add(eCargo.cannon, -1);
            ShowText();
        }
    }
}
