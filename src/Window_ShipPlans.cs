/*
 * Lists the player's ship plans in text columns. Where the base has a shipyard, the plan is at 100
 * and gold covers the price, it clones the hidden button as a build button carrying the ship id.
 * BuildShip recharges the same discounted price and creates the ship, and OnDisable destroys the
 * clones.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Window_ShipPlans : MonoBehaviour
{
    public TextMesh sailText;
    public TextMesh hullText;
    public TextMesh crewText;
    public TextMesh cannonText;
    public TextMesh cargoText;
    
    public TextMesh nameText;
    public TextMesh shipsText;
    public GameObject button;
    public GameObject scroller;
    public float spaceY = 0.9f;
    
    GameObject []buildButtons;
    
    public virtual void OnEnable()
    {
        nameText.text = string.Empty;
        shipsText.text = string.Empty;
        sailText.text = string.Empty;
        hullText.text = string.Empty;
        crewText.text = string.Empty;
        cannonText.text = string.Empty;
        cargoText.text = string.Empty;
        
        // Plans come in pairs: the ship id at an even index, its progress percent after it.
        int [] plans = Player.GetShipPlans();
        if (plans == null || plans.Length < 2) { button.SetActive(false); return; }
              
        Manifest manifest = Player.GetShipyardManifestInThisBase();

        float discount;
        bool makeShip;

        if (manifest != null) 
        {
            // Level 1 pays full price, and each further level takes 5% off (level 3 gives 0.9).
            discount = 1.05f - manifest.b_level * 0.05f;
            makeShip = true;
        }
        else 
        {
            discount = 1f;
            makeShip = false;
        }


        Vector3 pos = button.transform.position;
        
        float dy = -1 * spaceY * MUI_data.scale;
        // The template is shown while cloning so the clones start active, then hidden again at the
        // end.
        button.SetActive(true);
        // Only even slots are filled, one per pair.
        buildButtons = new GameObject[plans.Length];
        
        for(int i = 0; i < plans.Length; i+= 2)
        {
            ShipDataElement data = ShipData.Get(plans[i]);
            // An unknown id still moves the row down but adds no text.
            if (!data) { pos.y += dy; continue; }

            
            nameText.text = nameText.text + ShipData.GetClassName(data.type) + "\n";
            int price = (int)(data.GetBuildPrice() * discount);

            // A buildable ship leaves an empty progress line where its button sits; otherwise the
            // percent is shown.
            if (makeShip && Player.GetGold() >= price && plans[i+1] >= 100) 
            {
                buildButtons[i] = Instantiate(button, pos, button.transform.rotation) as GameObject;
                buildButtons[i].SendMessage("MUI_SetParam", plans[i]);
                buildButtons[i].transform.localScale *= MUI_data.scale;
                buildButtons[i].transform.parent = scroller.transform;
                shipsText.text = shipsText.text + "\n";
            }
            else shipsText.text = shipsText.text + plans[i+1] + "%\n";

            pos.y += dy;
            
            
            // The crew column shows the build price.
            crewText.text = crewText.text + price + "\n";
            hullText.text = hullText.text + data.hull + "\n";
            cannonText.text = cannonText.text + data.GetTotalGunsCount(true, true) + "\n";
            cargoText.text = cargoText.text + data.cargo + "\n";
        }
                
        button.SetActive(false);
        
        
    }
    
    public virtual void OnDisable()
    {
        if (buildButtons != null)
        foreach(GameObject buildButton in buildButtons) if (buildButton) Destroy(buildButton);
    }
    
    public virtual void BuildShip(int id)
    {
        print("Build ship " + id);
        ShipDataElement data = ShipData.Get(id);
        if (!data) return;
        Manifest manifest = Player.GetShipyardManifestInThisBase();
        if (manifest == null) return;


        // The price is recomputed here, so it matches the current shipyard level and gold.
        float discount = 1.05f - manifest.b_level * 0.05f;
        int price = (int)(data.GetBuildPrice() * discount);
        if (Player.GetGold() < price) return;

        Player.AddGold(-price);
        Player.CreateBoughtShip(id);
    }
    
}
