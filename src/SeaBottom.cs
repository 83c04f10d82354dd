/*
 * Makes the seabed follow the player's ship on x and z; its height changes only through UpdateY,
 * which uses the transform stored in Awake.
 */
using UnityEngine;

public class SeaBottom : MonoBehaviour
{
    static public Transform seabed;

    public virtual void Awake()
    {
        seabed = transform;
    }

    public virtual void Update()
    {
        Ship ship = ShipControl.GetShip();
        if (ship)
        {
            transform.position = new Vector3(ship.transform.position.x, transform.position.y, transform.position.z);
            transform.position = new Vector3(transform.position.x, transform.position.y, ship.transform.position.z);
        }
    }

    /// <summary>
    /// Awake must have run first, or seabed is still null.
    /// </summary>
    static public void UpdateY(float y)
    {
        seabed.position = new Vector3(seabed.position.x, y, seabed.position.z);
    }
}
