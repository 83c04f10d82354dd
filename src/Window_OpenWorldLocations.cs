/*
 * In open world mode, checks every five seconds for a location near the player. It shows the
 * button labelled with that location, or as a dock button when near the current treasure island.
 * SetSail then fades out and loads the sea scene or the TreasureIsland scene. The static location
 * and treasureIsland fields carry the latest check to SetSail.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Window_OpenWorldLocations : MonoBehaviour
{
    public GameObject button;
    public TextMesh text;
    float time;
    int area;
    public static Location location;
    Location startLocation;
    public static bool treasureIsland;

    public IEnumerator Start()
    {
        // Outside open world the window destroys itself.
        if (!Player.openWorld)
        {
            Destroy(gameObject);
            yield break;
        }
        button.SetActive(false);
        // The first check runs five seconds after start.
        time = Time.time + 5;
        yield return null;
        yield return null;
        startLocation = Map.GetLocation(Player.area);
    }
    
    public void Update()
    {
        if (time > Time.time) return;
        time = Time.time + 5;
        
        location = Map.FindNearestLocationToPlayerPosition(10);
        // Reset on every check, so only the latest check decides what SetSail does.
        treasureIsland = false;
        if (!location)
        {
            if (Player.HaveTreasureMap() ) 
            {
                float dist = Map.GetPlayerDistanceInMilesToTreasureIsland(Player.currTreasureIslandId);
                if (dist < 10)
                {
                    button.SetActive(true);
                    text.text = Trl.Get("tDockOnTreasureIsland");
                    text.gameObject.SendMessage("Calculate");
                    treasureIsland = true;
                }
                else
                    button.SetActive(false);
            }
            else
            button.SetActive(false);
        }
        else
        {
            button.SetActive(true);
            if (location.hiddenTown)      
            text.text = Trl.Get("tHiddenPort") + " " + location.GetName(); else        
            text.text = location.GetName();
            text.gameObject.SendMessage("Calculate");
            // The first arrival at a hidden town uncovers it once and gives 1000 gold.
            if (location.hiddenTown && !Player.IsTownUncovered(location.area))
            {
                Player.UncoverTown(location.area);
                Mission_UI.MessageBox("tHiddenPortUncovered", false, null);
                Player.AddGold(1000);
            }
        }
    }
    
    bool busy;
    public IEnumerator SetSail()
    {
        // busy blocks repeat presses during the fade; pushing the timer keeps Update from showing
        // the button again meanwhile.
        if (busy) yield break;
        time = Time.time + 5;
        busy = true;
        button.SetActive(false);
        // Restores normal time scale, so the fade and WaitForSeconds run in real seconds.
        Time.timeScale = 1;
        if (treasureIsland)
        {
        }
        else
        {
            Player.SetNextLocation(location);
            Player.attackTown = false;
            Player.StartTrip();
        }

        MUI_Fade.Out(1);
        MUI_Fade.SetText(Trl.Get("tHint" + MUI_Fade.hint) );
        // Waits just under the one-second fade.
        yield return new WaitForSeconds(0.99f);
        
        busy = false;
        // The camera world offset is saved before the island scene loads.
        Vector3 tmp_worldOffset = CameraMovement.worldOffset;
        if (treasureIsland)
        { 
            Map.RememberRandomTreasureIslandBeforeEnterIsland();
            CameraMovement.SetBackFromTreasureIslandWorldOffset(tmp_worldOffset);
            Application.LoadLevel("TreasureIsland"); 
        }
        else Application.LoadLevel("sea");
    
    }
    
}
