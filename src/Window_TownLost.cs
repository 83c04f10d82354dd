using UnityEngine;
using System.Collections;

[System.Serializable]
public class Window_TownLost : MonoBehaviour
{
    public IEnumerator Start()
    {
        // Waits three frames so the player and the location data are set up before checking.
        yield return null;
        yield return null;
        yield return null;

        if (!Player.IsInBaseOrTown()) yield break;
        if (Player.task < 30) yield break;
        while(!IngameUI.IsVisible()) yield return null;
        // Towns can be lost only from task 30 on, every 10th day, and never the town the player is
        // in.
        if (Player.day % 10 != 0) yield break;
        
        int loc = Player.GetRandomConqueredTown();
        
        if (loc < 0 || loc == Player.area) yield break;
        
        Location l = Map.GetLocation(loc);
        if (!l) yield break;
        
        // The original owners come back before the town is taken from the player.
        l.RestoreOriginalParty();
        Player.RemoveTown(loc);
        
        string text = Trl.GetFormat("tTownLost", l.GetName());
        Mission_UI.MessageBox(text, false, null);        
    }
    
}
