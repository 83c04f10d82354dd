/*
 * Shows one building's popup with its description, level, price and a build or upgrade button. The
 * first OnEnable stores the component as the static instance and hides it; later enables hide two
 * other windows, which OnBuild shows again. With a manifest, the popup offers an upgrade; without
 * one, it offers construction at the base cost. OnBuild takes the gold and either builds or
 * upgrades.
 */
using UnityEngine;

[System.Serializable]
public class Ship_UI_Building : MonoBehaviour
{
	public TextMesh bName;
	public TextMesh bDescr;
	public TextMesh bPrice;
	public TextMesh bLevel;
	public TextMesh buttonText;
	public GameObject button;
	public GameObject hideWindow;
	public GameObject hideWindow2;

	private eBuilding type;
	private Manifest m;
	private int price;
	public static Ship_UI_Building instance;

	/// <summary>
	/// Needs the instance that OnEnable registers first.
	/// </summary>
	public static void Init ( eBuilding btype, Manifest bm ) {
		instance.InitInt(btype, bm);
	}
	
public void InitInt(eBuilding btype, Manifest bm )
{
	gameObject.SetActive(true);
	type = btype;
	m = bm;
	bDescr.text = BuildingDescription( type, m );
	if ( m != null ) {
		bName.text	= m.myName;
		
		bLevel.text	= Trl.Get("tLevel")+" " + m.b_level;
		
		// When no upgrade is possible, the button is hidden and the price is 0, which also clears
		// the price text.
		if ( BData.CanUpgrade( type, m.b_level ) ) {
			button.SetActive(true);
			buttonText.text = Trl.Get("tUpgrade");
			
			price = BData.UCost( type, m.b_level );
		} else {
	button.SetActive(false);
			price = 0;
		}
	} else {
		price = BData.BCost( type );
		bName.text	= BData.GetName( type );
		
		button.SetActive(true);
		buttonText.text = Trl.Get("tBuild");

		bLevel.text = "";
	}

	if ( price > 0 )
		bPrice.text	= Trl.Get("tPrice") + " " + price;
	else	bPrice.text = "";
	
	// The button is hidden whenever the player cannot afford the price.
	if(Player.GetGold() < price)button.SetActive(false);
}





	void OnEnable () {
		// The first enable only registers the instance and hides the object again.
		if ( !instance ) {
			instance = this;
			gameObject.SetActive(false);
		} else {
			hideWindow.SetActive(false);
			hideWindow2.SetActive(false);
		}
	}

	public void OnBuild () {
		if ( m == null ) {
			// Gold is checked again here, so nothing is paid or changed when it falls short.
			if ( price > Player.GetGold() ) return;
			Player.AddGold( - price );
			Player.AddManifest ( BData.Construct( type ) );
			gameObject.SetActive(false);
			hideWindow.SetActive(true);
			hideWindow2.SetActive(true);
		} else {
			if ( price > Player.GetGold() ) return;
			Player.AddGold( - price );
			BData.Upgrade( m );
			gameObject.SetActive(false);
			hideWindow.SetActive(true);
			hideWindow2.SetActive(true);
		}
		Player.RaiseChangesCounter ();
	}
	
	
 public string BuildingDescription ( eBuilding type, Manifest m ) {
 	// The translation key is built from the enum name, for example t + Tavern + _Descr.
 	string descr = Trl.Get( "t"+type + "_Descr" );
 	

switch(type)
{
case eBuilding.Warehouse:
// Without a manifest, a warehouse shows 0.
if(m != null)descr += " " + m.hold.GetTotalWeight() + "/"+ m.hold.GetSize();
else descr += " 0";
break;


case eBuilding.Shipyard:
break;

case eBuilding.Tavern:
case eBuilding.Shop:
case eBuilding.Church:
case eBuilding.Casino:
case eBuilding.Brothel:
if(m != null)descr += "\n" +Trl.Get("tGold")+": " +  BData.Production( m ) + Trl.Get("tPerWeek");
break;


default:
if(m != null)descr += "\n" + Trl.Get("tProduction") +" " + BData.Production( m ) + Trl.Get("tPerWeek");
break;
}

 
return descr; 
}
}
