/*
 * Runs the boarding and cargo-exchange screen between the player's ship and a nearby ship. Every
 * half second, after a five-second start delay, Update looks for a ship to board. It draws a ring
 * around that ship and shows the floating button once the player's ship is close and slow.
 * Abordage opens the screen and chooses the title and which buttons to show. Crew, cannon and
 * cargo moves share the from/to and cargoType fields: a direction method sets them and starts the
 * CargoHelper, and CargoHelperEnd then applies the chosen amount. EndAbordageNow closes the
 * screen, and Update also calls it when either ship dies.
 */
using UnityEngine;

[System.Serializable]
public class Ship_UI_Abordage : MonoBehaviour
{
	/// <summary>
	/// True while the exchange screen is open; while it is set, Update skips the proximity search.
	/// </summary>
	public static bool abordage;
	/// <summary>
	/// Kept in step with floatingCargoButton's active state.
	/// </summary>
	public static bool buttonVisible;
	private Ship aShip;
	private Ship myShip;

	public GameObject noSpaceWondow;

	public Transform circle;
	public TextMesh title;
	public TextMesh name1;
	public TextMesh name2;
	public TextMesh weight1;
	public TextMesh weight2;
	public TextMesh crew1;
	public TextMesh crew2;
	public TextMesh cannon1;
	public TextMesh cannon2;
	public Transform cargo1;
	public Transform cargo2;

	public GameObject takeAllButton;
	public GameObject captureShipButton;
	public GameObject noCaptureShipButton;
	public GameObject floatingCargoButton;

	public GameObject arrowDown;
	public GameObject arrowUp;

	public GameObject mainScreen;
	public GameObject abordageScreen;

	public CargoHelper helper;

	public Renderer bkg1;
	public Renderer bkg2;
	public Material matCargo;
	public Material matShip;
	public Material matEnemy;

	/// <summary>
	/// Time at which Update next runs the proximity search.
	/// </summary>
	private float time;
	/// <summary>
	/// Selects what CargoHelperEnd moves: -1 is crew, -2 is cannons, and any other value is an
	/// eCargo index.
	/// </summary>
	private int cargoType;

	void Awake () {
		buttonVisible = false;
		floatingCargoButton.SetActive(false);
	abordageScreen.SetActive(false);
	
	cargo1.gameObject.SetActive(false);
	cargo2.gameObject.SetActive(false);
	// The first proximity search waits five seconds after Awake.
	time = Time.time + 5.0f;
	circle.gameObject.SetActive(false);
	
	// In a multiplayer game the component removes itself, so the objects hidden above stay hidden
	// and no boarding logic runs.
	if(MultiplayerGame.instance)Destroy(this);

	}
	
	public void AbordageTakeAll()
	{
	// Copies every cargo type by count, with no free-space check; Abordage only shows this
	// button when the whole load fits.
	for(int i = 0; i < (int)eCargo.num; i++)myShip.manifest.hold.Add( (eCargo)i, aShip.manifest.hold.GetCount((eCargo)i));
	// Each nonzero type is announced in the pickup window; this reads aShip's counts, so it must
	// run before the Clear below.
	for(int i = 0; i < (int)eCargo.num; i++)if(aShip.manifest.hold.GetCount((eCargo)i) > 0)Window_PickupCargo.Show((eCargo)i, aShip.manifest.hold.GetCount((eCargo)i));
			// The clear comes after both loops because both read the source hold's counts.
			aShip.manifest.hold.Clear();
			aShip.manifest.hold.ResetButtons();
			myShip.manifest.hold.ResetButtons();
		takeAllButton.SetActive(false);
		 UpdateText();
	}
	
	/// <summary>
	/// Spare crew above the player's minimum must cover the target's shortfall. Example: own crew
	/// 30 with minimum 20 gives free 10, target minimum 15 with crew 8 gives need 7, and 10 &gt;= 7
	/// returns true. A target already at its minimum gives need &lt;= 0.
	/// </summary>
	public bool CanCaptureShip() {
	if(ShipData.IsCargo(aShip.manifest.typeID))return false;
       if(aShip.party == eParty.player)return false;
		Manifest m1 = myShip.manifest;
		Manifest m2 = aShip.manifest;
		int freeCrew = m1.crew - ShipData.GetMinCrew(m1.typeID);
		int needCrew = ShipData.GetMinCrew(m2.typeID) - m2.crew;
		 if(freeCrew >= needCrew)return true;	
	return false;
	}
	
	public void AbordageCaptureShip()
	{
		Manifest m1 = myShip.manifest;
		Manifest m2 = aShip.manifest;
		int freeCrew = m1.crew - ShipData.GetMinCrew(m1.typeID);
		int needCrew = ShipData.GetMinCrew(m2.typeID) - m2.crew;
		// Exactly the shortfall is moved, so MoveCrew sees the target reach its minimum and hands
		// it to the player.
		if(freeCrew >= needCrew)MoveCrew(m1,m2,needCrew);
		
	
	 captureShipButton.SetActive(false);
	    noCaptureShipButton.SetActive(false);
	     UpdateText();
	}
	
        void Update ()
        {
        	
        	// The timer is pushed forward before the town check, so the search is retried every
        	// half second even in town.
        	if(!abordage && time < Time.time)
        	{
		time = Time.time + 0.5f;
		if(Player.IsInBaseOrTown())return;
		
		 Ship ship = ShipControl.GetShip();
		   
		  // Both indicators are reset on each pass and shown again only if this pass finds a
		  // target.
		  buttonVisible = false;
		  floatingCargoButton.SetActive(false);
		  circle.gameObject.SetActive(false);
		if(ship && ship.IsAlive())
		{
		
		  // aShip is overwritten on every pass, so Abordage acts on the latest candidate.
		  aShip = ShipsManager.FindShipToBoard(ship,90);
		  
		    if(aShip)
		   {
		   // Example: a larger z size of 25 gives maxSize 30 and a ring scale of 1.0; boarding
		   // then needs a distance under 30 and a speed under 3.
		   float maxSize = Mathf.Max( aShip.sizeV.z, ship.sizeV.z ) * 1.2f;
		   float distance = Vector3.Magnitude( aShip.transform.position - ship.transform.position );
		 
		   
		    circle.gameObject.SetActive(true);
		    float scale = maxSize/30.0f;
		    circle.position = aShip.transform.position;
		    circle.localScale = new Vector3(scale,1, scale);
		   
		   if(distance < maxSize && ship.GetSpeed() < 3)
		   {
		    buttonVisible = true;
		     floatingCargoButton.SetActive(true);
		    }
		   }
		   
		}
	}
	
		// This runs every frame, outside the timer, so the open screen closes as soon as either
		// ship dies.
		if(!abordageScreen.activeSelf)return;
          if(!aShip.IsAlive() || !myShip.IsAlive())EndAbordageNow();
	}
      
         public void Abordage()
         {
         
	floatingCargoButton.SetActive(false);
	buttonVisible = false;
	abordageScreen.SetActive(true);
	mainScreen.SetActive(false);
	 myShip = ShipControl.GetShip();
	myShip.Stop();
	// Each hold is told this object and a method name; clicks on it call PutCargo or GetCargo with
	// the cargo index.
	myShip.manifest.hold.Show(cargo1.transform.position, gameObject,"PutCargo" );
	aShip.manifest.hold.Show(cargo2.transform.position, gameObject , "GetCargo");
	if(ShipData.IsCargo(aShip.manifest.typeID))title.text = Trl.Get("tPickupCargo");
	else if(aShip.party == myShip.party)title.text = Trl.Get("tExchangeCargo");
	else title.text = Trl.Get("tBoarding");
	 abordage = true;
	 
	 
	      captureShipButton.SetActive(CanCaptureShip());
	      // The capture and no-capture buttons are set as opposites here.
	      noCaptureShipButton.SetActive(!captureShipButton.activeSelf);
	      
	// Floating cargo and the player's own ships offer neither capture button.
	if(ShipData.IsCargo(aShip.manifest.typeID)  || aShip.party == eParty.player)
	{
	noCaptureShipButton.SetActive(false);
		captureShipButton.SetActive(false);
			}
	      
	      // Take-all appears only for floating cargo whose total weight fits in the player's free
	      // space.
	      if(ShipData.IsCargo(aShip.manifest.typeID) && aShip.manifest.hold.GetTotalWeight() <= myShip.manifest.hold.GetFreeSpace())
	      {
	      takeAllButton.SetActive(true);
	      
	noCaptureShipButton.SetActive(false);
		captureShipButton.SetActive(false);
			}
	 else
	 {
	 takeAllButton.SetActive(false);
	 }
	 

	 	 // The weight row for the other side is hidden for floating cargo.
	 	 weight2.transform.parent.gameObject.SetActive(!ShipData.IsCargo(aShip.manifest.typeID));
	  UpdateText();
	  
	  // The treasure-map roll needs a capturable white-flag ship that was pirate before its flag.
	  // The per-ship checked flag stops the roll from repeating when the screen is reopened.
	  if(CanCaptureShip() && aShip.party == eParty.whiteFlag 
	  && aShip.party == eParty.whiteFlag && Party.IsPirate(aShip.GetPartyBeforWhiteFlag()))
	  {
		if(!aShip.DidCheckedFindTreasureMapInCapturedShip())
		{
		aShip.SetCheckedFindTreasureMapInCapturedShip();
		
		if(Player.FoundNextTreasureMap_FromCapturedPirateShip())
		{
		string message = Trl.Get("tFoundTreasureMapInPirateShip");
		Mission_UI.MessageBoxNoTranslate(message,false, null, false, false);
		}
		}
	   }
	
         
         }
        /// <summary>
        /// Rebuilds the labels: the left side from myShip and the right side from aShip, with the
        /// background material chosen by party. Crew and cannon labels are hidden at zero, and
        /// TextChanged is sent after each name change.
        /// </summary>
        public void UpdateText()
        {
          
          Manifest m = myShip.manifest;
          
          if(myShip.party == eParty.player)
          {
       		name1.text = Trl.Get("tYourShip") + ": " + StatusText(m);
       		bkg1.material = matShip;
       	  }
       	  else
       	  {
       	  	name1.text = Trl.Get("tOtherShip") + ": " + StatusText(m);
       		bkg1.material = matEnemy;
       		}
           name1.gameObject.SendMessage("TextChanged");
	weight1.text	= WeightText ( m );
	crew1.gameObject.SetActive((m.crew > 0));
	crew1.text	= CrewText ( m );
	int gunsCount = m.ship.GetGunsTotalCount();
	cannon1.gameObject	.SetActive((gunsCount > 0));
	cannon1.text	= "" + gunsCount;
          
          m = aShip.manifest;
          
        weight2.text	= WeightText ( m );
 	crew2.gameObject.SetActive((m.crew > 0));
	crew2.text 	= CrewText ( m );
	gunsCount = m.ship.GetGunsTotalCount();
	 cannon2.gameObject	.SetActive((gunsCount > 0));
	 cannon2.text	= "" + gunsCount;
	  
          if(ShipData.IsCargo(m.typeID))
          {	name2.text = Trl.Get("tCargoFloating");
          bkg2.material = matCargo;
          }
          else if(aShip.party == eParty.player)
           {	name2.text = Trl.Get("tYourShip") + ": " + StatusText(m);
          	bkg2.material = matShip;
          }
          else
          {
          	name2.text = Trl.Get("tOtherShip") + ": " + StatusText(m);
          bkg2.material = matEnemy;

          }
          
                     name2.gameObject.SendMessage("TextChanged");
        }
        
        /// <summary>
        /// Below the minimum it shows crew over minimum, for example 8/15; otherwise it shows crew
        /// over the value from ShipData.GetCrew.
        /// </summary>
        public string CrewText ( Manifest m ) {
	if(m.crew < ShipData.GetMinCrew(m.typeID))
		return "" + m.crew + "/" + ShipData.GetMinCrew(m.typeID);
	else	return "" + m.crew + "/" + ShipData.GetCrew(m);
}

public string StatusText ( Manifest m ) {
	
		return m.myName;
}

            public string WeightText ( Manifest m ) {
	return "" + m.hold.GetTotalWeight() + "/" + m.hold.GetSize();
}
 
        /// <summary>
        /// Sets the direction from the player's ship to the other ship, with the down arrow
        /// showing.
        /// </summary>
        public void AbordageMoveCrew1 ()
        {
        from = myShip.manifest;
        to = aShip.manifest;
        arrowDown.SetActive(true);
       arrowUp.SetActive(!arrowDown.activeSelf);
   	AbordageMoveCrew();
        }

        public void AbordageMoveCrew2 ()
        {
        from = aShip.manifest;
        to = myShip.manifest;
     arrowDown.SetActive(false);
       arrowUp.SetActive(!arrowDown.activeSelf);
   	AbordageMoveCrew();
        }

      public void AbordageMoveCrew ()
      {
      
	cargoType = -1;
	  // Example: a source crew of 12 and a target holding 35 of 40 gives min(12, 5) - 1 = 4. That
	  // value is passed to the helper with a unit weight of 0.
	  int max = Mathf.Min ( from.crew, ShipData.GetCrew(to) - to.crew ) - 1;

	helper.StartHelper(
		max, 0,
		Trl.Get("tCrew"), (Material)Resources.Load("cargo/crew"),gameObject
	);
}

	public void MoveCrew ( Manifest m1, Manifest m2, int amount)
	{
		// The move happens only if the source has crew and the target is below capacity; amount
		// itself is not limited here.
		if(m1.crew > 0 && m2.crew < ShipData.GetCrew(m2) )
		{
			m1.crew -= amount;
			m2.crew += amount;
		

// A non-player ship that reaches its minimum crew is captured: it becomes active in the player's
// area, joins the player's party, is set to stay and is added to the player's manifests.
if(m2.ship.party != eParty.player && m2.crew >= ShipData.GetMinCrew(m2.typeID))
{
Player.captureExp	 = 20;
TaskManager.SolveAbordage();


m2.activeShip = true;
		m2.area = Player.area;
	
		m2.ship.SetParty( eParty.player );
		m2.ship.SendMessage("SetBehaviour",	eAI.stay);
		m2.ship.Stop();
Player.AddManifest ( m2 );
	ShipControl.UpdateShips();
}

// A player ship left below its minimum crew goes to the white flag and leaves the fleet. Type IDs
// whose tens digit is 8 are exempt; for example, 385 % 100 / 10 = 8.
if(m1.ship.party == eParty.player && m1.crew < ShipData.GetMinCrew(m1.typeID) && m1.typeID %100 /10 != 8)
{
m1.activeShip = false;
		m1.ship.SetParty( eParty.whiteFlag );
		m1.ship.SendMessage("SetBehaviour",	eAI.stay);
		Player.RemoveManifest ( m1 );
	ShipControl.UpdateShips();

}

			UpdateText();
		}
	}
		
		  public void AbordageMoveCannon1 ()
        {
        from = myShip.manifest;
        to = aShip.manifest;
        arrowDown.SetActive(true);
       arrowUp.SetActive(!arrowDown.activeSelf);
	AbordageMoveCannon();
        }
 public void AbordageMoveCannon2 ()
        {
        from = aShip.manifest;
        to = myShip.manifest;
     arrowDown.SetActive(false);
       arrowUp.SetActive(!arrowDown.activeSelf);
	AbordageMoveCannon();
        }

      public void AbordageMoveCannon ()
      {
	 cargoType = -2;
	  // The limit is the smaller of the source's gun count and the target hold's free space for
	  // cannons; the helper also receives the weight of one cannon.
	  int max = Mathf.Min ( from.ship.GetGunsTotalCount(), to.hold.GetFreeSpaceFor( eCargo.cannon ) ) - 1;

	 helper.StartHelper(
		max,  Cargo.GetWeight( eCargo.cannon, 1 ),
		Trl.Get("tCannon"), (Material)Resources.Load("cargo/cannon"),gameObject
	);
	
}

	/// <summary>
	/// Guns are removed from the source ship one at a time and added as cannon cargo to the target
	/// hold, and the labels refresh after each one.
	/// </summary>
	public void MoveCannon (Manifest m1, Manifest m2, int amount)
	{
		for(int i = 0; i < amount; i++) 
			{
			m1.ship.RemoveOneCannon();
			m2.hold.Add( eCargo.cannon, 1 );
			UpdateText();
			m1.hold.ResetButtons();
			m2.hold.ResetButtons();
			}
	}
	
public void EndAbordage()
{
 // The screen is not closed while the player has no ship in the area; EndAbordageNow bypasses this
 // check.
 if(Player.GetNumberOfShipsInArea(Player.area) < 1)	return;
EndAbordageNow();

}
	public void EndAbordageNow ()
	{
	floatingCargoButton.SetActive(false);
	buttonVisible = false;
	abordageScreen.SetActive(false);
	mainScreen.SetActive(true);
	
		myShip.manifest.hold.Hide();
		aShip.manifest.hold.Hide();
		
		// Floating cargo that has been emptied is removed when the screen closes.
		if(ShipData.IsCargo(aShip.manifest.typeID) && aShip.manifest.hold.GetTotalWeight() <1)aShip.Remove();
		
		abordage = false;
	}
	
	/// <summary>
	/// Set by the direction methods and read by CargoHelperEnd, so they must be set before the
	/// helper finishes.
	/// </summary>
	private Manifest from;
	private Manifest to;

	/// <summary>
	/// Hold callback for the other ship's side: it moves cargo toward the player and shows the up
	/// arrow.
	/// </summary>
	public void GetCargo ( int i ) {
	
    from = aShip.manifest;
     to = myShip.manifest;
     
     arrowDown.SetActive(false);
       arrowUp.SetActive(!arrowDown.activeSelf);
      
	AbordageMoveCargo(i);
}

	/// <summary>
	/// Hold callback for the player's side: it moves cargo to the other ship and shows the down
	/// arrow.
	/// </summary>
	public void PutCargo ( int i ) {
	
      from = myShip.manifest;
     to = aShip.manifest;
     
     arrowDown.SetActive(true);
       arrowUp.SetActive(!arrowDown.activeSelf);
      
	AbordageMoveCargo(i);	
}



public void AbordageMoveCargo(int i )
{
			
			
cargoType = i;

// When there is no room, only the no-space window appears and no helper starts.
if(to.hold.GetFreeSpaceFor((eCargo)cargoType) < 1)noSpaceWondow.SetActive(true);
else
{
			// Example: room for 10 and 4 in the source gives min(10, 4) - 1 = 3 as the helper's
			// limit.
			int max = Mathf.Min (	
									to.hold.GetFreeSpaceFor((eCargo)cargoType),
									from.hold.GetCount((eCargo)cargoType)
								) - 1;

			helper.StartHelper(
				max, Cargo.GetWeight( (eCargo)i, 1 ),
				Cargo.GetName((eCargo)i), Cargo.GetIcon((eCargo)i),gameObject
			);
}
}

public void MoveCargo ( CargoHold from, CargoHold to, int amount) 
{
			from.Add( (eCargo)cargoType, -amount );
			to.Add( (eCargo)cargoType, amount );
			// The pickup popup is shown only for transfers into the player's hold.
			if(to == myShip.manifest.hold)Window_PickupCargo.Show((eCargo)cargoType, amount);
			
			from.ResetButtons();
			to.ResetButtons();
			UpdateText();
}

/// <summary>
/// Called by the helper with the chosen amount; cargoType decides which move is made, using the
/// from/to pair set earlier.
/// </summary>
public void CargoHelperEnd(int amount)
{
		if(cargoType == -1) MoveCrew(from, to, amount);
		else if(cargoType == -2) MoveCannon(from, to, amount);
		else MoveCargo(from.hold, to.hold, amount);
}
}
