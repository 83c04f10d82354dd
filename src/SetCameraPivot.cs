using UnityEngine;

public class SetCameraPivot : MonoBehaviour
{
    public bool town = true;
    public bool ship;

    public virtual void OnEnable()
    {
        // Town pivot stays unchanged when no TownCenter exists.
        if (town)
        {
            GameObject g = GameObject.Find("TownCenter");
            if (g)
                CameraMovement.town = g.transform;
        }
        // Ship wins over town: it clears the pivot even when town also set it.
        if (ship)
            CameraMovement.town = null;
    }
}
