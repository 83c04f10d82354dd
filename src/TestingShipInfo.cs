// A ship type that the testing helper can add to the fleet.
[System.Serializable]
public class TestingShipInfo
{
	public int typeID;
	public string name;
	public bool add;
}
