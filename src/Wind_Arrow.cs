/// <summary>
/// Each frame, while a ship exists, sets the arrow's local z to the ship heading minus the wind
/// angle plus 180, so heading 90 and wind 90 give 180.
/// </summary>
[System.Serializable]
public class Wind_Arrow : UnityEngine.MonoBehaviour
{
    public virtual void Update()
    {
        if (ShipControl.GetShip())
        {
            float cAngle = -Weather.windAngle + ShipControl.GetShip().transform.eulerAngles.y + 180;
            var angles = transform.localEulerAngles;
            angles.z = cAngle;
            transform.localEulerAngles = angles;
        }
    }
}
