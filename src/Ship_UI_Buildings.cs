/*
 * Lists the buildings of the current base as a vertical column of items copied from a prefab. The
 * list is rebuilt on each enable once Start has run, and destroyed on disable. Built buildings
 * come first and show their name and level. Unbuilt types follow with their cost, but only if
 * their prerequisite is built; church, brothel and casino also need premium houses. Each item's
 * button is given its building type, and OnBuild opens the building window for that type.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BuildingItem {
	public GameObject obj;
	public eBuilding type;
	public Manifest m;
}


[System.Serializable]
public class Ship_UI_Buildings : MonoBehaviour
{
public GameObject itemPrefab;
public GameObject itemPrefabNext;
public GameObject anchorItems;
public Ship_UI_Building buildingWindow;

protected Vector3 posAnchorStart = Vector3.zero;
protected Vector3 posAnchorLocalStart = Vector3.zero;

protected List<BuildingItem> items = new List<BuildingItem>();
protected bool started;

void Start()
{
	itemPrefab.SetActive(false);
	itemPrefabNext.SetActive(false);
	// OnEnable runs before Start, so the first build is triggered here once started is set.
	started = true;
	OnEnable();
}

void OnEnable()
{
	if ( !started ) return;
	CreateBuildingItems ();
	UpdateBuildingItems ();
}
void OnDisable()
{
	DestroyItems ();
}

public void DestroyItems ()
{
    for (int i=0; i<items.Count; ++i)
        Destroy(items[i].obj);
   items.Clear();
}

public void InitAnchorItems()
{
	Vector3 delta;
	delta = itemPrefab.transform.position - itemPrefabNext.transform.position;
	
	 delta.z = 0;
	  posAnchorStart = anchorItems.transform.position;
	posAnchorLocalStart = anchorItems.transform.localPosition;
		
}

public void CreateBuildingItems()
{
	Vector3 pos;
	Vector3 posNext;

	DestroyItems ();
	Manifest[] m;
m = Player.GetBuildingsInThisBase();
// Each existing building is processed before the list reads it.
foreach(Manifest building in m)if(building!=null) BData.Process(building);


// The array is indexed by eBuilding, one slot per type, with null where nothing is built.
if(m.Length != (int)eBuilding.num)Debug.LogError ("m.Length != eBuilding.num");

// The anchor start positions are recorded only once, while the stored value is still zero.
if ( posAnchorStart == Vector3.zero ) InitAnchorItems();

	// The step between items is the offset between the two prefabs with x and z zeroed, so items
	// stack vertically only.
	posNext = itemPrefab.transform.position - itemPrefabNext.transform.position;

	posNext.z = 0;	
	posNext.x = 0;

	pos = anchorItems.transform.position;
	

	anchorItems.transform.localScale = new Vector3 (1, 1, 1);
	
	
	eBuilding type;
	for ( type = eBuilding.Warehouse; (int)type<(int)eBuilding.num; type++) 
{

		// The first pass lists only buildings that exist.
		if ( m[(int)type] == null ) continue;

		BuildingItem item = new BuildingItem();
		item.obj = (GameObject)Instantiate(	itemPrefab,	pos, itemPrefab.transform.rotation );
		item.m = m[(int)type];
		item.type = type;

		items.Add( item );

		pos -= posNext;
		
		
		item.obj.SetActive(true);

		item.obj.transform.parent = anchorItems.transform;
	}


	for ( type=eBuilding.Warehouse; (int)type<(int)eBuilding.num; type++) { 
		if ( m[(int)type] != null ) continue;
		switch ( type ) {
			case eBuilding.Church:
			case eBuilding.Brothel:
			case eBuilding.Casino:
			// Premium building types are skipped unless the player has premium houses.
			if(!Player.special.HasPremiumHouses())continue;
			break;
		}
		eBuilding required = BData.PrevRequired( type );
		// A value of eBuilding.num from PrevRequired means there is no prerequisite.
		if ( required != eBuilding.num && m[(int)required] == null ) continue;

		BuildingItem item = new BuildingItem();
		item.obj = (GameObject)Instantiate(	itemPrefab,	pos, itemPrefab.transform.rotation );
		item.m = m[(int)type];
		item.type = type;

		items.Add( item );

		pos -= posNext;
		
		item.obj.SetActive(true);

		item.obj.transform.parent = anchorItems.transform;
	}
    
	pos += posNext;
	anchorItems.SendMessage("UpdateScale");
}

public void UpdateBuildingItems()
{
	TextMesh label = null;
        GameObject button = null;
	for ( int i = 0; i < items.Count; i++ ) {
		BuildingItem item = items[i];
		
		// The button receives the type as its parameter; this is the int that OnBuild gets.
		item.obj.transform.Find("Button").SendMessage ("MUI_SetParam", (int)item.type);

		
		label = 	(item.obj.transform.Find ("Button").Find("Level").gameObject.GetComponent ( typeof(TextMesh) ) as TextMesh);

        Transform bkg =  item.obj.transform.Find ("Button").Find("Bkg");
        
		if ( item.m != null )
			label.text = "";
		else	label.text = "";
		
		label = 	(item.obj.transform.Find ("Button").Find("Name").gameObject.GetComponent ( typeof(TextMesh) ) as TextMesh);

		if ( item.m != null ) {	
			label.text = item.m.myName;
			label.text += "\n" + Trl.Get("tLevel") + "  " + item.m.b_level;
		} else {
			label.text =	Trl.Get ("t" + item.type);
			
			// Unbuilt buildings get a tinted background.
			bkg.renderer.material.SetColor("_Color", new Color(0.8f, 0.77f, 0.70f, 1));
			label.text += "\n" + BData.BCost( item.type ) + "  " + Trl.Get ("tcoins");
		}
	}
}

public void OnBuild ( int type ) {
	Manifest m =  Player.GetBuildingManifestInThisBase( 
		(eBuilding)type
	);
	buildingWindow.InitInt( (eBuilding)type, m );
}
}
