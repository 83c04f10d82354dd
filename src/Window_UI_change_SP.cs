/*
 * Trades skill points one at a time for repair kits or gold. The rates are rolled on each enable
 * and fall after every trade, and the five counters are refreshed after each trade.
 */
using UnityEngine;

[System.Serializable]
public class Window_UI_change_SP : MonoBehaviour
{
    public TextMesh[] text;
    
    int rateRK = 5;
    int rateGold = 1000;
    
    public virtual void OnEnable()
    {
        // Kits range from 4 to 6 by area plus day; gold ranges from 900 to 1500 by hour.
        rateRK = 4 + (Player.area + Player.day) % 3;
        rateGold = 900 + Player.hour % 7 * 100;

        UpdateTexts();
    }

    public virtual void UpdateTexts()
    {  
        text[0].text = "" + Player.GetSkillPoints();
        
        text[1].text = "" + Player.special.GetRepairKitCount();
        text[2].text = "" + Player.GetGold();
        text[3].text = "" + rateRK;
        text[4].text = "" + rateGold;
    }
    
    public virtual void ChangeForRK()
    {
        if (Player.GetSkillPoints() < 1) return;
        Player.AddSkillPoints(-1);
        Player.special.AddRepairKit(rateRK);
        // Each trade lowers the kit rate by one down to 2, and the gold rate by 100 down to 500.
        if (rateRK > 2) rateRK--;
        UpdateTexts();
    }
    
    public virtual void ChangeForGold()
    {
        if (Player.GetSkillPoints() < 1) return;
        Player.AddSkillPoints(-1);
        Player.AddGold(rateGold);
        if (rateGold > 500) rateGold -= 100;
        UpdateTexts();
    }
    
    
}
