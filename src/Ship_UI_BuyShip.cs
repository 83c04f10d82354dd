using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Ship_UI_BuyShip : MonoBehaviour
{
    public GameObject[] shipSlot;

    public TextMesh[] textName;

    public TextMesh[] textType;

    public TextMesh[] textHull;

    public TextMesh[] textSails;

    public TextMesh[] textCrew;

    public TextMesh[] textCargo;

    public TextMesh[] textSpeed;

    public TextMesh[] textSpeed2;

    public TextMesh[] textDeadAngle;

    public TextMesh[] textCannons;

    public TextMesh[] textPrice;

    public GameObject[] buttonBuy;

    public GameObject buttonClose;

    public GameObject buttonOpenWindow;

    [NonSerialized]
    public static int lastArea = -1;

    private Manifest[] m;

    public virtual void OnEnable()
    {
        GenerateShips();
        UpdateDescriptions();
    }

    public virtual void GenerateShips()
    {
        // The offer is regenerated only on first open or after the area changed; reopening in the
        // same area keeps the same three ships, including ones already bought.
        if (m != null && lastArea == Player.area) return;
        lastArea = Player.area;
        int a;
        int b;
        int c;
        int d;
        int e = 0;
        GameObject[] f = shipSlot;
        for (int g = ((Array)f).Length; e < g; e++)
        {
            f[e].SetActive(false);
        }
        // Exactly three offers; shipSlot and every text and button array must have at least three
        // entries.
        a = 3;
        m = new Manifest[a];
        for (b = 0; b < a; b++)
        {
            shipSlot[b].SetActive(true);
            m[b] = new Manifest();
            // Slots 0 and 1 offer civil ships, slot 2 a military one; the reroll below keeps to
            // the same kind.
            if (b < 2)
                c = ShipData.GetCivilShipForShop(Player.maxMap, Player.area, b);
            else
                c = ShipData.GetMilitaryShipForShop(Player.maxMap, Player.area, b);
            if (b > 0)
            {
                // At most five rerolls to avoid repeating the previous slot's type; after that a
                // duplicate is accepted rather than looping forever.
                d = 5;
                while (c == m[b - 1].typeID && d > 0)
                {
                    if (b < 2)
                    {
                        c = ShipData.GetCivilShip(Player.maxMap);
                    }
                    else
                    {
                        c = ShipData.GetMilitaryShip(Player.maxMap);
                    }
                    d -= 1;
                }
            }

            m[b].Init(eManifest.ship, c);
            // Clears the hold so a bought ship arrives with no cargo.
            m[b].hold.Clear();
        }
    }

    public virtual void UpdateDescriptions()
    {
        for (int idx = 0; idx < m.Length; idx++)
        {
            if (shipSlot[idx].activeSelf)
            {
                ShipDataElement d = ShipData.Get(m[idx].typeID);
                textName[idx].text = m[idx].myName;
                textType[idx].text = ShipData.GetTypeName(m[idx].typeID);
                textHull[idx].text = Ship_Info.HullTextNum(m[idx]);
                textSails[idx].text = Ship_Info.SailTextNum(m[idx]);
                textCrew[idx].text = Ship_Info.CrewTextNum(m[idx]);
                textCargo[idx].text = Ship_Info.CargoTextNum(m[idx], false);
                textSpeed[idx].text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, d.speed.x), " kn");
                textSpeed2[idx].text = RuntimeServices.op_Addition(string.Empty, d.speed.y);
                textDeadAngle[idx].text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, d.deadAngle * 2), "°");
                textCannons[idx].text = Ship_Info.GunsTextNum(m[idx]);
                textPrice[idx].text = RuntimeServices.op_Addition(string.Empty, m[idx].GetBuyPrice());
                // The buy button is enabled only while the price does not exceed current gold,
                // e.g. price 900 with 850 gold disables it.
                buttonBuy[idx].SendMessage("SetEnabled", m[idx].GetBuyPrice() <= Player.GetGold());
            }
        }
    }

    public virtual void OnBuyShip(int idx)
    {
        if (m[idx] != null && Player.GetGold() >= m[idx].GetBuyPrice())
        {
            // Reputation is granted before the gold is taken; a price of 900 adds 300 reputation.
            Player.AddReputationFromShopTransaction(m[idx].GetBuyPrice() / 3);
            Player.AddGold(-m[idx].GetBuyPrice());
            Player.CreateBoughtShip(m[idx]);
        }
        // The slot is hidden even when the purchase did not go through.
        Player.RaiseChangesCounter();
        shipSlot[idx].SetActive(false);
        int qty = 0;
        int i = 0;
        GameObject[] arr = shipSlot;
        for(int ln = ((Array)arr).Length; i < ln; i++)
        {
            if(arr[i].activeSelf)
            {
                qty++;
            }
        }
        // Once all three slots are hidden the shop entry button is destroyed.
        if(qty < 1)
        {
            UnityEngine.Object.Destroy(buttonOpenWindow);
        }
        buttonClose.SendMessage("Click");
    }

    public virtual void Main()
    {
    }
}
