/// <summary>
/// Holds one passenger mission. Generate picks a destination other than the current area and a fare
/// based on distance, and GetText and GetLocationText describe the offer. Check settles the trip. A
/// type of -1 marks the slot as empty: Has tests for it, and Check and Clear restore it.
/// </summary>
[System.Serializable]
public class Passenger
{
    public int type;
    public int area;
    public int startArea;
    public int price;
    public Passenger()
    {
        type = -1;
    }
    public virtual void Generate()
    {
        // type also selects the GetText wording: with area 3 on day 14 it is 17, which picks start
        // text 7 and pay and destination text 1.
        type = Player.area + Player.day;
        area = Map.GetRandomTownExept(Player.area);
        startArea = Player.area;
        int dist = UnityEngine.Mathf.Min(500, Map.GetDistanceInMiles(Player.area, area));
        // Distance is capped at 500 and divided as an integer, so 320 miles gives 10 + 20 = 30
        // coins before the ferry multiplier.
        price = (int)((10 + dist / 16) * Player.FerryPriceMul());
    }
    public virtual bool Check(UnityEngine.TextMesh text)
    {
        if (Player.area == area)
        {
            Player.AddGold(price);
            Player.AddReputationPassenger(1);
            type = -1;
            text.text = Trl.Get("tPassengerPaid") + " " + price + " " + Trl.Get("tcoins");
            return true;
        }
        else if (Player.area < 200 && Player.area != startArea)
        {
            text.text = Trl.Get("tPassengerLeft");
            Player.AddReputationPassenger(-1);
            type = -1;
            return true;
        }
        return false;
    }
    public virtual void Clear()
    {
        type = -1;
    }
    public virtual bool Has()
    {
        return type > -1;
    }
    public virtual string GetLocationText()
    {
        return "\n" + Trl.Get("tPassengerTrip") + "\n" + price + " " + Trl.Get("tcoins");
    }
    public virtual string GetText()
    {
        string desc = Trl.Get("tMissionPassengerStart" + (type % 10));
        desc = desc + " " + Trl.Get("tMissionPassengerPay" + (type % 2)) + " " + price + " " + Trl.Get("tcoins");
        desc = desc + " " + Trl.Get("tMissionPassengerDestination" + (type % 2)) + " " + Map.GetLocationName(area) + ".";
        desc = desc + "\n\n" + Trl.Get("tMissionPassengerTakeTrip");
        return desc;
    }
}
