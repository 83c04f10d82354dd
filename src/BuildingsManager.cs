/*
 * About once a second, hides every building object, then shows the one at each index that matches
 * a building manifest's typeID in the current base.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingsManager : MonoBehaviour
{
    public eBuilding[] type;
    public GameObject[] building;
    private int time;

    public virtual void Update()
    {
        if (Time.time < time)
            return;
        // time is an int holding Time.time + 1 truncated, so at 3.4 s the next refresh comes at 4
        // s.
        time = (int) (Time.time + 1.0);
        int i = 0;
        GameObject[] buildings = building;
        int buildingCount = buildings.Length;
        while (i < buildingCount)
        {
            GameObject buildingObject = buildings[i];
            buildingObject.SetActive(false);
            ++i;
        }
        Manifest[] manifests = Player.GetBuildingsInThisBase();
        int j = 0;
        int manifestCount = manifests.Length;
        while (j < manifestCount)
        {
            Manifest manifest = manifests[j];
            // building needs an element for every typeID present.
            if (manifest != null)
                building[manifest.typeID].SetActive(true);
            ++j;
        }
    }
}
