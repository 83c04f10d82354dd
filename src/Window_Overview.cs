/// <summary>
/// Fills a table of text columns summarising the player's bases. There is one row per area from 0
/// to Player.maxBaseArea, giving its name, ship count, building count and six production values. A
/// ships-in-towns row and a totals row follow, then weekly crew pay and hidden towns found. Each
/// column is rebuilt from its heading on every enable. The rows stay aligned only because every
/// column gets one line per area.
/// </summary>
[System.Serializable]
public class Window_Overview : UnityEngine.MonoBehaviour
{
    public UnityEngine.TextMesh text;
    public UnityEngine.TextMesh text2;
    public UnityEngine.TextMesh text3;
    public UnityEngine.TextMesh text4;
    public UnityEngine.TextMesh[] prod;
    public virtual void OnEnable()
    {
        PrintOverview();
    }
    public virtual void PrintOverview()
    {
        Manifest[] manifests = Player.manifest;
        text.text = Trl.Get("tBaseName") + "\n\n\n";
        text2.text = Trl.Get("tProductionPerWeek") + "\n\n\n";
        text3.text = Trl.Get("tShips") + "\n\n\n";
        text4.text = Trl.Get("tBuildings") + "\n\n\n";
        // areaProd is reset for each area, while allProd accumulates across all areas for the
        // totals row.
        int[] areaProd = new int[6];
        int[] allProd = new int[6];
        int allLands = 0;
        int i;
        for (i = 0; i < 6; i++)
            prod[i].text = string.Empty;
        for (i = 0; i < 6; i++)
            allProd[i] = 0;
        for (int area = 0; area <= Player.maxBaseArea; area++)
        {
            var location = Map.GetLocation(area);
            if (Player.area == area)
                text.text = text.text + "* " + location.lName + "\n";
            else
                text.text = text.text + "" + location.lName + "\n";
            int lands = 0;
            int ships = 0;
            for (i = 0; i < 6; i++)
                areaProd[i] = 0;
            for (int j = 0; j < manifests.Length; j++)
            {
                if (manifests[j].area == area)
                {
                    // Manifests in the area that are not ships count as buildings and add their
                    // per-type production. Ships add only to the ship count.
                    if (manifests[j].IsShip())
                    {
                        ships++;
                    }
                    else
                    {
                        lands++;
                        allLands++;
                        for (i = 0; i < 6; i++)
                            areaProd[i] = areaProd[i] + BData.ProdAmountOfType(manifests[j], i);
                    }
                }
            }
            for (i = 0; i < 6; i++)
            {
                prod[i].text = prod[i].text + "" + areaProd[i] + "\n";
                allProd[i] = allProd[i] + areaProd[i];
            }
            // text2 only receives line breaks, which keeps its line count equal to the other
            // columns.
            text2.text = text2.text + "\n";
            text4.text = text4.text + "" + lands + "\n";
            text3.text = text3.text + "" + ships + "\n";
        }
        for (i = 0; i < 6; i++)
            prod[i].text = prod[i].text + "\n";
        text2.text = text2.text + "\n";
        text4.text = text4.text + "\n";
        text.text = text.text + "" + Trl.Get("tShipsInTowns") + "\n";
        text3.text = text3.text + "" + Player.ShipsInTownsCount() + "\n";
        text.text = text.text + "_____________________________________________________________\n";
        text.text = text.text + "" + Trl.Get("tSum") + ":\n";
        // The building total comes from allLands, but the ship total comes from
        // Player.TotalShipsCount rather than from summing the per-area counts.
        text4.text = text4.text + "\n" + allLands + "\n";
        text3.text = text3.text + "\n" + Player.TotalShipsCount() + "\n";
        for (i = 0; i < 6; i++)
            prod[i].text = prod[i].text + "\n" + allProd[i] + "\n";
        text.text = text.text + "\n" + Trl.Get("tCrewPaymentPerWeek") + " " + Player.GetCrewPayment();
        text.text = text.text + "\n" + Trl.Get("tFountHiddenPorts") + " " + Player.TownsFound() + " / " + Map.hiddenTownsCount;
    }
}
