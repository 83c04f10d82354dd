/*
 * Once the in-game UI is up in a base or town, from task 30 on, takes away a random conquered town
 * other than the current one on every 10th day. It restores the town's original party and shows a
 * message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Window_TownLost : MonoBehaviour
{
    public IEnumerator Start()
    {
        yield return null;
        yield return null;
        yield return null;

        if (!Player.IsInBaseOrTown()) yield break;
        if (Player.task < 30) yield break;
        while(!IngameUI.IsVisible()) yield return null;
        if (Player.day % 10 != 0) yield break;
        
        int area = Player.GetRandomConqueredTown();
        
        // A negative area means no conquered town was found.
        if (area < 0 || area == Player.area) yield break;
        
        Location town = Map.GetLocation(area);
        if (!town) yield break;
        
        town.RestoreOriginalParty();
        Player.RemoveTown(area);
        
        string text = Trl.GetFormat("tTownLost", town.GetName());
        Mission_UI.MessageBox(text, false, null);        
    }
    
}
