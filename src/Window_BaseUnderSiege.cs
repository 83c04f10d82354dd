/*
 * Once the in-game UI is up in a base or town, reports a siege on the area stored in
 * Player.special. With none stored, it picks a random area 0–11 on every 25th day from task 42 on,
 * stores it and shows a message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Window_BaseUnderSiege : MonoBehaviour
{
    public IEnumerator Start()
    {
        // Four frames pass before any player state is read.
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        if (!Player.IsInBaseOrTown()) yield break;
        while(!IngameUI.IsVisible()) yield return null;
        
        int area = Player.special.GetBaseUnderSiege();
        
        if (area < 0)
        {
            if (Player.task < 42) yield break;
            if (Player.day % 25 != 0) yield break;
            area = Random.Range(0, 12);
        }
        
        // No siege is reported for the player's own area.
        if (area == Player.area) yield break;

        
        Location location = Map.GetLocation(area);
        // An area with no location clears the stored siege instead.
        if (!location) { Player.special.ClearBaseUnderSiege(); yield break; }
        Player.special.SetBaseUnderSiege(area);
                
        string text = Trl.GetFormat("tBaseUnderSiege", location.GetName());
        Mission_UI.MessageBox(text, false, null);        
    }
}
