/// <summary>
/// Shows the current ship's crew and lets AddCrew hire or dismiss crew on that ship's manifest,
/// refreshing the text after each change. The ship is fetched when the window is enabled.
/// </summary>
[System.Serializable]
public class Window_Crew : UnityEngine.MonoBehaviour
{
    public UnityEngine.TextMesh text;
    public Ship ship;
    public virtual void OnEnable()
    {
        ship = ShipControl.GetShip();
        UpdateText();
    }
    public virtual void UpdateText()
    {
        text.text = Ship_Info.CrewText(ship.manifest);
    }
    public virtual void AddCrew(int i)
    {
        Manifest m = ship.manifest;
        while (i > 0)
        {
            // Hiring stops at the first shortfall in room or gold by forcing i to 1, so the
            // decrement ends the loop. Asking for 3 with room for 2 hires 2.
            if (m.crew < ShipData.GetCrew(m) && Player.GetGold() >= Cargo.crewHirePrice)
            {
                m.crew = m.crew + 1;
                Player.AddGold(-Cargo.crewHirePrice);
            }
            else
                i = 1;
            i--;
        }
        while (i < 0)
        {
            if (m.crew > 0)
                m.crew = m.crew - 1;
            else
                i = -1;
            i++;
        }
        UpdateText();
    }
}
