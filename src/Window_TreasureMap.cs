/*
 * Describes the current treasure map on enable: the distance and compass direction from its town
 * to the island, plus the town's name. Without a map, it shows a no-map text and hides the button.
 * OnShowOnMap centres the map on that town.
 */
using UnityEngine;

[System.Serializable]
public class Window_TreasureMap : MonoBehaviour
{
    public TextMesh mapText;
    public GameObject buttonShowOnMap;
    
    public virtual float GetDir(float y, float x)
	{
		// Radians to degrees, wrapped to 0–360, then shifted by -90 so +y is 0: (0,1) gives 0 (N)
		// and (-1,0) gives 90 (W).
		float dir = Mathf.Atan2(y,x) * 57.29578f;
		if (dir < 0) dir += 360;
		dir -= 90;
		if (dir < 0) dir += 360;
		return dir;
	}
    
    public virtual string GetDirString(Vector3 loct, Vector3 ti)
    {
    	Vector3 v = ti - loct;
    	
    	float dir = GetDir(v.y, v.x);
    	string[] labels = {"N","NW","W","SW","S","SE","E","NE"};
    	// 45-degree sectors run counterclockwise from north; 90 first passes at i=2 (112.5), and
    	// angles above 337.5 fall back to N.
    	for(int i = 0; i < 8; i++)
    	{
    		if (dir <= 45 * i + 22.5f) return Trl.Get("tDirection"+ labels[i]);
    	}
    	return Trl.Get("tDirection"+ labels[0]);
    	
    }
    public virtual void OnEnable()
    {
        if (Player.HaveTreasureMap())
        {
            Location loct = Map.GetLocation(Player.currTreasureIslandTownId);
            Location ti = Map.FindTreasureIslandById(Player.currTreasureIslandId);
            
            if (loct && ti)
            {
                // Distance in tenths of a mile, truncated.
                int dist = (int)(Map.GetDistanceInMilesFlt(loct, ti) * 10);
                string miles = null;
                // Under one mile keeps one decimal (7 becomes 0.7); otherwise whole miles (123
                // becomes 12).
                if (dist < 10) miles = (dist/10f).ToString(); else miles = Mathf.RoundToInt(dist/10f).ToString();
            
                mapText.text = Trl.GetFormat("tCurrentTreasureMap_Info",miles, GetDirString(loct.Pos(), ti.Pos()), loct.GetName());
                buttonShowOnMap.SetActive(true);
            } else
            {
                mapText.text = Trl.Get("tCurrentTreasureMap_None");
                buttonShowOnMap.SetActive(false);
            }
        
        
        } else
        {
            mapText.text = Trl.Get("tCurrentTreasureMap_None");    
            buttonShowOnMap.SetActive(false);
        }
    
    }
    
    public virtual void OnShowOnMap()
    {
        if (Player.HaveTreasureMap())
        {
            Location loct = Map.GetLocation(Player.currTreasureIslandTownId);
            if (loct) Map.CenterOnLocationAfterOpen(loct);
        }
    
    }
}
