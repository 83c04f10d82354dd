/*
 * Offers three ships for sale. When the window is enabled, it builds ship manifests for the
 * player's current area and fills each slot's text meshes from them. The static lastArea and this
 * instance's manifests together keep the same offer while the area stays the same, so a slot
 * hidden after a purchase stays hidden when the window reopens. Buying spends gold, adds
 * reputation, gives the manifest to Player and closes the window. The opening button is destroyed
 * once no slot is left.
 */
using System;
using UnityEngine;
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

    /// <summary>
    /// Static, so every instance shares it; a new instance still regenerates, because its own
    /// manifests start out null.
    /// </summary>
    [NonSerialized]
    public static int lastArea = -1;

    private Manifest[] m;

    /// <summary>
    /// Generation must run first, because the descriptions read the manifests it creates.
    /// </summary>
    public virtual void OnEnable()
    {
        GenerateShips();
        UpdateDescriptions();
    }

    public virtual void GenerateShips()
    {
        if (m != null && lastArea == Player.area) return;
        lastArea = Player.area;
        int count;
        int idx;
        int typeID;
        int rerolls;
        int slot = 0;
        GameObject[] slots = shipSlot;
        for (int slotCount = slots.Length; slot < slotCount; slot++)
        {
            slots[slot].SetActive(false);
        }
        // Only the first three slots are filled, so shipSlot and every text array need at least
        // three entries; slots 0 and 1 get civil ships and slot 2 a military one.
        count = 3;
        m = new Manifest[count];
        for (idx = 0; idx < count; idx++)
        {
            shipSlot[idx].SetActive(true);
            m[idx] = new Manifest();
            if (idx < 2)
                typeID = ShipData.GetCivilShipForShop(Player.maxMap, Player.area, idx);
            else
                typeID = ShipData.GetMilitaryShipForShop(Player.maxMap, Player.area, idx);
            // A type equal to the previous slot's is rerolled up to five times with the non-shop
            // generators, so a duplicate can still remain; only neighbouring slots are compared.
            if (idx > 0)
            {
                rerolls = 5;
                while (typeID == m[idx - 1].typeID && rerolls > 0)
                {
                    if (idx < 2)
                    {
                        typeID = ShipData.GetCivilShip(Player.maxMap);
                    }
                    else
                    {
                        typeID = ShipData.GetMilitaryShip(Player.maxMap);
                    }
                    rerolls -= 1;
                }
            }

            m[idx].Init(eManifest.ship, typeID);
            m[idx].hold.Clear();
        }
    }

    public virtual void UpdateDescriptions()
    {
        // Inactive slots, such as one already bought, are skipped and keep their old text.
        for (int idx = 0; idx < m.Length; idx++)
        {
            if (shipSlot[idx].activeSelf)
            {
                ShipDataElement data = ShipData.Get(m[idx].typeID);
                textName[idx].text = m[idx].myName;
                textType[idx].text = ShipData.GetTypeName(m[idx].typeID);
                textHull[idx].text = Ship_Info.HullTextNum(m[idx]);
                textSails[idx].text = Ship_Info.SailTextNum(m[idx]);
                textCrew[idx].text = Ship_Info.CrewTextNum(m[idx]);
                textCargo[idx].text = Ship_Info.CargoTextNum(m[idx], false);
                textSpeed[idx].text = data.speed.x + " kn";
                textSpeed2[idx].text = data.speed.y.ToString();
                // The stored dead angle is doubled for display, so 30 shows as "60°".
                textDeadAngle[idx].text = data.deadAngle * 2 + "°";
                textCannons[idx].text = Ship_Info.GunsTextNum(m[idx]);
                textPrice[idx].text = m[idx].GetBuyPrice().ToString();
                buttonBuy[idx].SendMessage("SetEnabled", m[idx].GetBuyPrice() <= Player.GetGold());
            }
        }
    }

    public virtual void OnBuyShip(int idx)
    {
        // Reputation gains a third of the price by integer division: a price of 1000 adds 333.
        if (m[idx] != null && Player.GetGold() >= m[idx].GetBuyPrice())
        {
            Player.AddReputationFromShopTransaction(m[idx].GetBuyPrice() / 3);
            Player.AddGold(-m[idx].GetBuyPrice());
            Player.CreateBoughtShip(m[idx]);
        }
        // These steps run whether or not the purchase went through.
        Player.RaiseChangesCounter();
        shipSlot[idx].SetActive(false);
        int qty = 0;
        int i = 0;
        GameObject[] slots = shipSlot;
        for(int slotCount = slots.Length; i < slotCount; i++)
        {
            if(slots[i].activeSelf)
            {
                qty++;
            }
        }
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
