using System;
using UnityEngine;

/// <summary>
/// Shows or hides the scene object for each port building the player owns in the current base;
/// `building` is indexed by building type ID.
/// </summary>
[Serializable]
public class BuildingsManager : MonoBehaviour
{
    public eBuilding[] type;
    public GameObject[] building;
    private int time;

    public virtual void Update()
    {
        // Refreshes at most about once per second instead of every frame; `time` holds the next
        // whole second allowed.
        if ((double) Time.time < (double) this.time)
            return;
        this.time = (int) ((double) Time.time + 1.0);
        int index = 0;
        GameObject[] buildingArray = this.building;
        int length = buildingArray.Length;
        while (index < length)
        {
            GameObject gameObject = buildingArray[index];
            // Everything is hidden first, so buildings no longer owned disappear on the next
            // refresh.
            gameObject.SetActive(false);
            ++index;
        }
        Manifest[] manifestArray1 = Player.GetBuildingsInThisBase();
        int index1 = 0;
        Manifest[] manifestArray2 = manifestArray1;
        int length1 = manifestArray2.Length;
        while (index1 < length1)
        {
            Manifest manifest = manifestArray2[index1];
            // Null slots are skipped; a type ID past the end of `building` would throw.
            if (manifest != null)
                this.building[manifest.typeID].SetActive(true);
            ++index1;
        }
    }
}
