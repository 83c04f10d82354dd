/*
 * Drives a ship catalogue window that pages through ships of one purpose (civil, military or
 * premium), shows their stats and offers an in-app purchase for premium ones. FillShipsList builds
 * the list for currShipsType, SetShipsType picks the remembered index for that purpose, and
 * UpdateShipInfo fades, fills the stat texts and asks Player to create the preview ship while busy
 * blocks paging. The buy flow goes OnShowBuyDescription, OnConfirmBuy, then PurchaseCallback,
 * which closes the window through hiddenFadeCloseButton. Closing while a purchase request is
 * pending is delayed by a countdown that Update advances and CloseWindow interprets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Window_ShipBook : MonoBehaviour {
	
	public TextMesh textName;				// in title
	public GameObject nameBkg;
	public TextMesh sails;
	public TextMesh hull;
	public TextMesh cargo;
	public TextMesh crew;
	public TextMesh cannons;
	public TextMesh speed;
	public TextMesh sideSpeed;
	public TextMesh deadAngle;			// zadnje katowe wiatru
	public TextMesh tier;
	
	public float fadeTime = 0.5f;				// time to fade ship parameters
	
	public GameObject buyPremiumButton;
	public GameIAPShop gameIAPShop;
	public IAPItemDescription buyDescription;
	public GameObject buySaleText;
	public TextMesh itemInfoText;
	public GameObject itemInfoBkg;
	public GameObject hiddenFadeCloseButton;
	
	public GameObject buttonCivil;
	public GameObject buttonMilitary;
	public GameObject buttonPremium;
	public Material buttonMaterialSelected;
	public Color buttonTextColorSelected = new Color(0,0,0,1);
	public Material buttonMaterialDisabled;
	public Color buttonTextColorDisabled = new Color(0,0,0,1);
	
	
	/// <summary>
	/// Purpose whose ships fill the list; starts as military.
	/// </summary>
	protected eShipPurpose currShipsType = eShipPurpose.military;
	protected List<ShipBookItem> ships;
	protected ShipBookItem currShip;
	
	/// <summary>
	/// Last viewed index per purpose, so switching tabs returns to the same ship; SetShipsType
	/// resets an out-of-range index to 0.
	/// </summary>
	protected int currIndexCivil;
	protected int currIndexMilitary;
	protected int currIndexPremium;
	
	/// <summary>
	/// Set when the name text changes; LateUpdate consumes it to resize nameBkg once.
	/// </summary>
	protected bool updateNameBkg;
	
	protected bool busy;					// something in progress (fading, changing settings, etc.)
	protected bool applicationIsQuiting;	// only Unity's application quit test
	/// <summary>
	/// Seconds left before a forced close while a purchase is pending; 0 means no countdown is
	/// running.
	/// </summary>
	protected float closeTimeout;
	

	public virtual void OnEnable()
	{
		// An initLineSize below zero marks the description layout as not yet measured, so the base
		// text height, background scale and position are cached once, before any description text
		// changes them.
		if (buyDescription.group && buyDescription.initLineSize < 0)
		{
			buyDescription.initLineSize = buyDescription.descr.renderer.bounds.size.y;
			buyDescription.initBkgScale = buyDescription.bkg.transform.localScale.y;
			buyDescription.initBkgPos = buyDescription.bkg.transform.localPosition.y;
		}
		if (buyDescription.group) buyDescription.group.SetActive(false);
		if (itemInfoText) itemInfoText.gameObject.SetActive(false);
		if (itemInfoBkg) itemInfoBkg.SetActive(false);

		Player.OnSetShipBookMode( true );
		
		// The first enable builds the list without fading; later enables keep the list and only
		// refresh the shown ship.
		if (ships == null) SetShipsType(currShipsType, true);
		else StartCoroutine( UpdateShipInfo(true) );
	}
	

	public virtual void OnDisable()
	{
		if (buyDescription.group) buyDescription.group.SetActive(false);
		// Player is not told to leave ship book mode while the application quits.
		if (!applicationIsQuiting)
			Player.OnSetShipBookMode( false );
	}
	
	
	public virtual void OnApplicationQuit()
	{
		applicationIsQuiting = true;
	}
	

	public virtual void Update()
	{
        if (currShip.premium && buyPremiumButton && gameIAPShop && gameIAPShop.IsInitializationFinishedValid() &&
				!Platform.noIAPshop )
		{
			// The buy button reappears once the shop finishes initializing, but not while the
			// description panel covers it.
			if (!buyDescription.group || !buyDescription.group.activeSelf)
			{
				if (buyPremiumButton && !buyPremiumButton.activeSelf)
                    buyPremiumButton.SetActive(true);
			}	
		}
		
		if (closeTimeout > 0)
		{
			// If the purchase request has ended, the countdown is zeroed; the decrement below then
			// goes negative and the window closes this same frame.
			if (!gameIAPShop.IsRequestingPurchase()) closeTimeout = 0;		// to be sure
			closeTimeout -= Time.deltaTime;
			if (closeTimeout <= 0)
			{
				closeTimeout = 0;
				CloseWindow(true);
			}
		}
	}
	
	
	public virtual void LateUpdate()
	{
		if (updateNameBkg)
		{
			updateNameBkg = false;
			UpdateNameBkg();
		}
	}

	public virtual void OnPrevShip()
	{
		if (busy) return;
		// Wraps backwards: with 5 ships, index 0 moves to 4. If currShip is not in the list
		// nothing changes, but the info is still refreshed.
		for (int i=0; i<ships.Count; i++ ) if (currShip == ships[i])
		{
			if (i == 0) i = ships.Count-1; else i--;
			currShip = ships[i];
			if (currShipsType == eShipPurpose.civil) currIndexCivil = i;
			else if (currShipsType == eShipPurpose.military) currIndexMilitary = i;
			else if (currShipsType == eShipPurpose.premium) currIndexPremium = i;
			break;
		}
		StartCoroutine( UpdateShipInfo(false) );
	}

	public virtual void OnNextShip()
	{
		if (busy) return;
		
		for (int i=0; i<ships.Count; i++ ) if (currShip == ships[i])
		{
			// Wraps forwards: with 5 ships, index 4 becomes (4+1) % 5 = 0.
			i = (i+1) % ships.Count;
			currShip = ships[i];
			if (currShipsType == eShipPurpose.civil) currIndexCivil = i;
			else if (currShipsType == eShipPurpose.military) currIndexMilitary = i;
			else if (currShipsType == eShipPurpose.premium) currIndexPremium = i;
			break;
		}
		StartCoroutine( UpdateShipInfo(false) );
	}

	protected virtual void FillShipsList()
	{
		ShipBookItem item = null;
		ships = new List<ShipBookItem>();
		for( int i = 0; i < ShipData.GetShipsCount(); i++ )
		{
			int id = ShipData.GetIDByIndex( i );

			// Index 0 of ShipData is never listed.
			if (i <= 0)
			{
                continue;
			}
			ShipDataElement data = ShipData.Get( id );
			eShipPurpose purpose = data.GetPurpose();
			if (id == 1701) purpose = eShipPurpose.premium;		// inaczej bedzie pokazywany jako poprzednia purpose
			// Only ships whose purpose matches currShipsType are listed; the id override above is
			// applied before this filter.
			if (!data || purpose != currShipsType) continue;

			item = new ShipBookItem();
			item.id = id;
			item.type = data.type;
			item.premium = (purpose == eShipPurpose.premium);
            // Trying to get ship name as translator key if it exists. Else - getting ShipData name.
			if (purpose == eShipPurpose.premium)
			{
				// Premium ships without a name key are left out of the list entirely.
				if (!Trl.Has("tName_" + GameIAPShop_Callbacks.prefix_ship + id)) continue;		// no such ship name translator key
				item.name = Trl.Get("tName_" + GameIAPShop_Callbacks.prefix_ship + id);
			}
			else item.name = ShipData.GetClassName(data.type);
			
			int j;
			// A xebec is inserted just before the first snow already listed, so it appears ahead
			// of it; with no snow listed yet it is simply appended.
			if (data.type == eShipType.xebec)						// swap lsh and xebec positions
			{
				for (j=0; j<ships.Count; j++) if (ships[j].type == eShipType.snow) break;
				if (j < ships.Count) ships.Insert(j, item);
				else ships.Add(item);
			}
			else if (data.type == eShipType.flute)					// swap galeon and flute positions
			{
				// Same reordering for a flute, placed before the first galeon already in the list.
				for (j=0; j<ships.Count; j++) if (ships[j].type == eShipType.galeon) break;
				if (j < ships.Count) ships.Insert(j, item);
				else ships.Add(item);
			}
			else ships.Add(item);
		}
	}

	public virtual void OnSwitchShipsType(int type)
	{
		// The integer is cast to eShipPurpose; reselecting the current purpose does nothing.
		if (type == (int) currShipsType) return;		// no change
		SetShipsType((eShipPurpose) type, false);
	}

	public virtual void SetShipsType(eShipPurpose type, bool first)
	{
		currShipsType = type;
		FillShipsList();
		
		int newIndex = 0;
		if (type == eShipPurpose.civil) newIndex = currIndexCivil;
		else if (type == eShipPurpose.military) newIndex = currIndexMilitary;
		else if (type == eShipPurpose.premium) newIndex = currIndexPremium;
		// Example: a remembered premium index of 3 with only 2 premium ships falls back to 0.
		if (newIndex < 0 || newIndex >= ships.Count) newIndex = 0;
		
		currShip = ships[newIndex];
		StartCoroutine(UpdateShipInfo(first));
		
		// The selected tab gets the selected material and text color, the other two get the
		// disabled ones.
		buttonCivil.renderer.material = (type != eShipPurpose.civil) ? buttonMaterialDisabled : buttonMaterialSelected;
		buttonMilitary.renderer.material = (type != eShipPurpose.military) ? buttonMaterialDisabled : buttonMaterialSelected;
		buttonPremium.renderer.material = (type != eShipPurpose.premium) ? buttonMaterialDisabled : buttonMaterialSelected;
		
		TextMesh bt = null;
		bt = (TextMesh) buttonCivil.GetComponentInChildren(typeof(TextMesh));
		if (bt) bt.color = (type != eShipPurpose.civil) ? buttonTextColorDisabled : buttonTextColorSelected;
		bt = (TextMesh) buttonMilitary.GetComponentInChildren(typeof(TextMesh));
		if (bt) bt.color = (type != eShipPurpose.military) ? buttonTextColorDisabled : buttonTextColorSelected;
		bt = (TextMesh) buttonPremium.GetComponentInChildren(typeof(TextMesh));
		if (bt) bt.color = (type != eShipPurpose.premium) ? buttonTextColorDisabled : buttonTextColorSelected;
	}

    // Coroutine
	protected virtual IEnumerator UpdateShipInfo(bool first)
	{
        ShipDataElement sd = ShipData.Get(currShip.id);
        // Stops before busy is set, so a missing ship leaves paging usable.
        if (!sd || sd.id != currShip.id)
        {
            Debug.LogError("ShipBook: Not found ship " + currShip.id);
            yield break;
        }
        
        busy = true;
        
        // Fading runs only for changes inside an already open window; each wait ends 0.05 s before
        // the fade's nominal length, and the stats are swapped between fade-out and fade-in.
        if (!first && fadeTime > 0)
        {
        	MUI_Fade.SetText("");
        	MUI_Fade.Out(fadeTime);
        	yield return new WaitForSeconds(fadeTime - 0.05f);
        }
        
        // The manifest initialised for this ship id supplies the sails, hull, cargo, crew and
        // cannon figures through Ship_Info.
        Manifest mf = new Manifest();
        mf.Init(eManifest.ship, currShip.id);
        
        sails.text = Ship_Info.SailTextNum(mf);
        hull.text = Ship_Info.HullTextNum(mf);
        cargo.text = Ship_Info.CargoTextNum(mf, false);
        crew.text = Ship_Info.CrewTextNum(mf);
        cannons.text = Ship_Info.GunsTextNum(mf);

        speed.text  = "" + sd.speed.x + " kn";
        sideSpeed.text = "" + sd.speed.y;
        // sd.deadAngle is doubled for display, e.g. 40 shows as 80°.
        deadAngle.text = "" + (sd.deadAngle * 2) + "°";		// martwe zadnie katowe wiatru
        tier.text = Trl.GetFormat("tNetTierInfoFormat", ShipData.tier[(int) sd.type].ToString());
        textName.text = currShip.name;
        // Resizing the name background is deferred to LateUpdate through this flag.
        updateNameBkg = true;
        
        Player.CreateShipBookShip(currShip.id);
        
        if (!first && fadeTime > 0)
        {
			MUI_Fade.SetText("");
			MUI_Fade.In(fadeTime);
			yield return new WaitForSeconds(fadeTime - 0.05f);
		}
		
        // Button visibility is settled at the end: shown for premium ships once the shop is ready,
        // hidden otherwise.
        if (currShip.premium && buyPremiumButton && gameIAPShop && gameIAPShop.IsInitializationFinishedValid() 
				&& !Platform.noIAPshop )
		{
            if (buyPremiumButton) buyPremiumButton.SetActive( true );	
		}
        else if (buyPremiumButton) buyPremiumButton.SetActive(false);
        
        // Clearing busy re-enables OnPrevShip and OnNextShip.
        busy = false;
	}

	public virtual void UpdateNameBkg()
	{
		if (nameBkg)
		{
			// Width is the text bounds divided by MUI_data.scale plus 0.5 padding: a name 3.0 wide
			// at scale 1.5 gives 2.0 + 0.5 = 2.5.
			Vector3 size = textName.renderer.bounds.size / MUI_data.scale;
			nameBkg.transform.localScale = new Vector3(size.x + 0.5f, nameBkg.transform.localScale.y, nameBkg.transform.localScale.z);
			nameBkg.SendMessage("Calculate");
		}
	}

	public virtual void OnShowBuyDescription()
	{
		if (!buyDescription.group) return;
		// The SKU is the ship prefix plus the id; the description text key is built from it below.
		string sku = GameIAPShop_Callbacks.prefix_ship + currShip.id;
		IAPItemObject item = gameIAPShop.FindSkuItem(sku);
		if (item == null) return;
		
		string price = null;
		// Price source priority: the store's real price info if non-empty, then the translated
		// sale price during a sale when the item has a sale SKU, then the translated regular
		// price.
		string realPriceInfo = gameIAPShop.GetReignRealPriceInfo(item.sku);
		if (realPriceInfo.Length > 0) price = realPriceInfo;
		else if (gameIAPShop.IsSaleNow() && item.shopItem.salesku.Length > 0) price = Trl.Get(item.shopItem.saleprice);
		else price = Trl.Get(item.shopItem.price);
		
		if (gameIAPShop.IsSaleNow() && item.shopItem.salesku.Length > 0) buySaleText.SetActive(true);
		else buySaleText.SetActive(false);
		
		buyDescription.name.text = Trl.Get("tIAPPrice") + " " + price;
		buyDescription.descr.text = Trl.Get("tDescription_" + sku);
		buyDescription.group.SetActive(true);
		// Listeners are notified of the new text before its height is measured below.
		buyDescription.descr.gameObject.SendMessage("TextChanged", SendMessageOptions.DontRequireReceiver);
		
		// The background grows by the text's extra height beyond the cached base size, divided by
		// the parent's Y scale: base scale 1, base height 0.2, text height 0.6 and parent scale 2
		// give 1 + 0.4/2 = 1.2.
		float newBkgScale = buyDescription.initBkgScale + Mathf.Max(buyDescription.descr.renderer.bounds.size.y - buyDescription.initLineSize, 0) / buyDescription.group.transform.parent.localScale.y;
		Vector3 bkgScale = buyDescription.bkg.transform.localScale;
		bkgScale.y = newBkgScale;
		buyDescription.bkg.transform.localScale = bkgScale;
		buyDescription.bkg.SendMessage("Calculate", SendMessageOptions.DontRequireReceiver);
		
		// Moves the background's center down by half its growth: growth 0.2 puts it 0.1 below
		// initBkgPos.
		float yLocalPos = buyDescription.initBkgPos - (buyDescription.bkg.transform.localScale.y - buyDescription.initBkgScale) / 2.0f;
		Vector3 bkgLocalPos = buyDescription.bkg.transform.localPosition;
		bkgLocalPos.y = yLocalPos;
		buyDescription.bkg.transform.localPosition = bkgLocalPos;
		
		// The buy button stays hidden while the panel is open; Update shows it again after the
		// panel closes.
		if (buyPremiumButton) buyPremiumButton.SetActive(false);
	}

	public virtual void OnHideBuyDescription()
	{
		if (buyDescription.group) buyDescription.group.SetActive(false);
	}
	
	public virtual void OnConfirmBuy()
	{
		string sku = GameIAPShop_Callbacks.prefix_ship + currShip.id;
		IAPItemObject item = gameIAPShop.FindSkuItem(sku);
		if (item == null) return;
		
		// The callback is registered before the purchase starts so that a completed purchase
		// closes the window.
		gameIAPShop.SetPurchaseCallback(new SkuCallback(PurchaseCallback));
		gameIAPShop.OnClickBuy(item.sku);
	}

	public virtual void PurchaseCallback(string sku)
	{
		if (buyDescription.group && buyDescription.group.activeSelf)
			buyDescription.group.SetActive(false);
		// Closes through the hidden button's Click, the same path CloseWindow uses.
		hiddenFadeCloseButton.SendMessage("Click");
	}
	
	public virtual void OnClose()
	{
		// A close press first dismisses an open description; only a press with no description open
		// closes the window.
		if (buyDescription.group && buyDescription.group.activeSelf)
			buyDescription.group.SetActive(false);
		else CloseWindow(false);
	}

	public virtual void CloseWindow(bool fromTimeout)
	{
		// During a pending purchase the first close shows a notice and starts the countdown; a
		// later close goes through only after at least 3 seconds have passed, e.g. with
		// closePurchasingTimeout 10 and 6 s left, 10 - 6 = 4 passes. Earlier presses are ignored.
		if (!fromTimeout && gameIAPShop.IsRequestingPurchase() && gameIAPShop.closePurchasingTimeout > 0)
		{
			if (closeTimeout <= 0)
			{
				closeTimeout = gameIAPShop.closePurchasingTimeout;
				itemInfoText.text = Trl.Get("tIAPInfoCloseWhenPurchaseNotFinished");
				itemInfoBkg.SetActive(true);
				itemInfoText.gameObject.SetActive(true);
				return;
			}
			else if (gameIAPShop.closePurchasingTimeout - closeTimeout >= 3) closeTimeout = 0;
			else return;
		}
		else closeTimeout = 0;
		hiddenFadeCloseButton.SendMessage("Click");
	}
}
