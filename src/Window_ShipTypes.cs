/*
 * Rebuilds a table of ship types on each enable: one name line per type from sloop up to, but not
 * including, total. Each line shows the player's count, or "-" for none, plus fixed column texts
 * from ShipData.
 */
using UnityEngine;

[System.Serializable]
public class Window_ShipTypes : MonoBehaviour
{
    public TextMesh sailText;
    public TextMesh hullText;
    public TextMesh crewText;
    public TextMesh cannonText;
    public TextMesh cargoText;
    
    public TextMesh nameText;
    public TextMesh shipsText;
  
    public virtual void OnEnable()
    {
        nameText.text = string.Empty;
        shipsText.text = string.Empty;
 
        for(eShipType t=eShipType.sloop; t < eShipType.total; t++) 
        {
            nameText.text = nameText.text + ShipData.GetClassName(t) + "\n";
            
            int count = Player.CountShipOfType(t);
            if (count > 0) shipsText.text = shipsText.text + count + "\n"; else shipsText.text = shipsText.text + "-\n";
        }


        sailText.text = ShipData.sailText;
        hullText.text = ShipData.hullText;
        crewText.text = ShipData.crewText;
        cannonText.text = ShipData.cannonText;
        cargoText.text = ShipData.cargoText;
    }
    

}
