/*
 * Runs a timed boarding exchange between the player's ship and an enemy, in single-player only.
 * While idle, Update looks for a target twice a second and shows the fight button. StartFight
 * needs that target already found; it stops both ships, switches screens and counts falconet
 * volleys. Update then deals crew damage on a timer, falconets first and then alternating turns.
 * EndFightNow restores the main screen and AI firing once a side dies or shows a white flag.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Ship_UI_Fight : MonoBehaviour
{
    public TextMesh name1;

    public TextMesh name2;

    public TextMesh crew1;

    public TextMesh crew2;

    public TextMesh state;

    public GameObject fightButton;

    public GameObject mainScreen;

    public GameObject fightScreen;

    [NonSerialized]
    public static bool fight;

    private int falconet;

    private int falconetEnemy;

    private bool enemyTurn;

    private Ship aShip;

    private Ship myShip;

    /// <summary>
    /// The next moment Update acts, used both for damage ticks and for target polling.
    /// </summary>
    private float time;

    private Vector3 pos;

    private Manifest from;

    private Manifest to;

    public virtual void Awake()
    {
        fightButton.SetActive(false);
        fightScreen.SetActive(false);
        // The first target search waits five seconds after Awake.
        time = Time.time + 5f;
        if (MultiplayerGame.instance) Destroy(this);
    }

    public virtual void Update()
    {
        // The enemy is held at the offset taken in StartFight, so it moves along with the player's
        // ship.
        if (fight) aShip.transform.position = myShip.transform.position + pos;
        if (fight && !(time >= Time.time))
        {
            // Damage scales with the smaller crew: crews of 40 and 100 give 1 + 40/15 = 3 by
            // integer division.
            int d = 1 + Mathf.Min(myShip.manifest.crew, aShip.manifest.crew) / 15;
            // All of the player's falconet shots come first, then all of the enemy's, each two
            // seconds apart and without crew bonuses.
            if (falconet > 0)
            {
                time = Time.time + 2f;
                falconet--;
                aShip.HitCrewDirect(d, myShip.party);
                state.text = Trl.Get("tFireFalconet") + " " + d;
            }
            else if (falconetEnemy > 0)
            {
                time = Time.time + 2f;
                falconetEnemy--;
                myShip.HitCrewDirect(d, myShip.party);
                state.text = Trl.Get("tEnemyFireFalconet") + " " + d;
            }
            else
            {
                time = Time.time + UnityEngine.Random.Range(1f, 2f);
                if (enemyTurn)
                {
                    if (aShip.manifest.upgrade.Has(eUpgrade.crew1)) d++;
                    if (aShip.manifest.upgrade.Has(eUpgrade.crew2)) d++;
                    state.text = Trl.Get("tEnemyFire") + " " + d;
                    myShip.HitCrewDirect(d, myShip.party);
                }
                else
                {
                    if (myShip.manifest.upgrade.Has(eUpgrade.crew1)) d++;
                    if (myShip.manifest.upgrade.Has(eUpgrade.crew2)) d++;
                    // The boarding upgrades add at most one, even when both are owned.
                    if (Player.upgrade.Has(eUpg.boarding2)) d++;
                    else if (Player.upgrade.Has(eUpg.boarding1)) d++;
                    state.text = Trl.Get("tWeFire") + " " + d;
                    aShip.HitCrewDirect(d, myShip.party);
                }
                // Turns alternate only after the falconets are spent; StartFight does not reset
                // this flag.
                enemyTurn = !enemyTurn;
            }
            UpdateText();
            if (aShip.party == eParty.whiteFlag || myShip.party == eParty.whiteFlag) EndFightNow();
        }
        // When not fighting, a suitable target is looked for every half second; the button stays
        // hidden in base or town, and without boardingFight it keeps its last state.
        if (!fight && !(time >= Time.time))
        {
            time = Time.time + 0.5f;
            if (Player.IsInBaseOrTown()) return;
            Ship ship = ShipControl.GetShip();
            if (!Player.upgrade.Has(eUpg.boardingFight)) return;
            fightButton.SetActive(false);
            if (ship && ship.IsAlive())
            {
                aShip = ShipsManager.FindShipToFight(ship);
                if (aShip) fightButton.SetActive(true);
            }
        }
        // This check runs every frame while the fight screen shows, not only on timed ticks.
        if (!fightScreen.activeSelf) return;
        if (!aShip.IsAlive() || !myShip.IsAlive()) EndFightNow();
    }

    public virtual void StartFight()
    {
        fightButton.SetActive(false);
        fightScreen.SetActive(true);
        mainScreen.SetActive(false);
        myShip = ShipControl.GetShip();
        // AI fire stays held during boarding and is released only in EndFightNow.
        ShipAI.holdFire = true;
        Time.timeScale = 1f;
        myShip.Stop();
        aShip.Stop();
        aShip.gameObject.SendMessage("StartFight");
        pos = aShip.transform.position - myShip.transform.position;
        state.text = Trl.Get("tAbordage");
        fight = true;
        // Each side gets zero to two falconet volleys, one per falconet upgrade.
        falconet = 0;
        if (myShip.manifest.upgrade.Has(eUpgrade.falconet1)) falconet++;
        if (myShip.manifest.upgrade.Has(eUpgrade.falconet2)) falconet++;
        falconetEnemy = 0;
        if (aShip.manifest.upgrade.Has(eUpgrade.falconet1)) falconetEnemy++;
        if (aShip.manifest.upgrade.Has(eUpgrade.falconet2)) falconetEnemy++;
        UpdateText();
    }

    public virtual void UpdateText()
    {
        Manifest m = myShip.manifest;
        name1.text = Trl.Get("tYourShip") + "\n" + StatusText(m);
        crew1.gameObject.SetActive(true);
        crew1.text = CrewText(m);
        m = aShip.manifest;
        crew2.gameObject.SetActive(true);
        crew2.text = CrewText(m);
        name2.text = Trl.Get("tEnemyShip") + "\n" + StatusText(m);
    }

    public virtual string CrewText(Manifest m)
    {
        int minCrew = ShipData.GetMinCrew(m.typeID);
        // Shows the crew above the type's minimum; this goes negative when the crew falls below
        // it.
        return (m.crew - minCrew).ToString();
    }

    public virtual string CrewTextEnemy(Manifest m)
    {
        int minCrew = ShipData.GetMinCrew(m.typeID);
        return (m.crew - minCrew).ToString();
    }

    public virtual string StatusText(Manifest m)
    {
        return ShipData.GetTypeName(m.typeID);
    }

    public virtual void EndFightNow()
    {
        ShipAI.holdFire = false;
        if (aShip) aShip.gameObject.SendMessage("EndFight");
        if (aShip && myShip)
        {
            // When both ships exist, ending costs the player's ship another 1 + smaller crew / 10,
            // e.g. 5 for crews of 40 and 100.
            int loss = 1 + Mathf.Min(myShip.manifest.crew, aShip.manifest.crew) / 10;
            myShip.HitCrewDirect(loss, myShip.party);
        }
        fightButton.SetActive(false);
        fightScreen.SetActive(false);
        mainScreen.SetActive(true);
        fight = false;
    }

    public virtual void Main()
    {
    }
}
