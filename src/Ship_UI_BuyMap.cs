/*
 * Sells extra maps at a price of (1 + n²) × 200 for current count n, up to 7. Only one purchase is
 * allowed per port, which is tracked by lastPort.
 */
using UnityEngine;

[System.Serializable]
public class Ship_UI_BuyMap : MonoBehaviour
{
	public TextMesh status;
    public TextMesh price;
	public GameObject[] button;

private bool manage;
private Manifest[] m;

/// <summary>
/// Static and shared; -1 means no purchase has been made yet.
/// </summary>
public static int lastPort = -1;

void OnEnable()
		{
			UpdateButtons();
		}
	 
public int MapPrice()
{
int n = Player.maxMap;
	// Example: maxMap 2 gives (1 + 4) × 200 = 1000.
	return (1+n*n) * 200;
}

	
	public void BuyMap () {
	
	if ( Player.GetGold() >= MapPrice()) {
			Player.AddGold ( - MapPrice() );
			Player.maxMap ++;
			lastPort = Player.area;

	Player.RaiseChangesCounter ();
	UpdateButtons ();
	}
	 
	}

	public void UpdateButtons () {

int gold = Player.GetGold();

status.text = "";
price.text = "";


	button[0].SetActive(false);

// The port check comes first, so a repeat visit blocks the purchase even below the limit.
if(Player.area == lastPort)status.text = Trl.Get("tCantBuyMapInThisPort");
else if(Player.maxMap < 7)
{
status.text = Trl.Get("tBuyMap");
price.text = Trl.Get("tPrice")+ " " + MapPrice() + " " + Trl.Get("tcoins");

if(	Player.GetGold() >= MapPrice())button[0].SetActive(true);

}
else
{
status.text = Trl.Get("tCantBuyMapNoMore");
}
}
}
