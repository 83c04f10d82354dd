/// <summary>
/// Serializable record of a ship entry: an id, a ship type, a premium flag and a name.
/// </summary>
[System.Serializable]
public class ShipBookItem
{
    public int id;
    public eShipType type;
    public bool premium;
    public string name;
}
