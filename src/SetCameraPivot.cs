/*
 * On enable, sets the camera pivot to TownCenter when town is set and clears it when ship is set,
 * so ship wins if both are set.
 */
using UnityEngine;

public class SetCameraPivot : MonoBehaviour
{
    public bool town = true;
    public bool ship;

    public virtual void OnEnable()
    {
        if (town)
        {
            GameObject townCenter = GameObject.Find("TownCenter");
            if (townCenter)
                CameraMovement.town = townCenter.transform;
        }
        if (ship)
            CameraMovement.town = null;
    }
}
