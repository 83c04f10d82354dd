/*
 * Runs one battery of Cannon children on a Ship. Init collects the cannons and disables any beyond
 * a given count. It then sets width, centre, aim offsets, ripple delays and damage, chooses an
 * ammo type and loads. Load moves cargo into cannons and restarts a timer that Update counts down,
 * and Fire shoots every loaded cannon and reloads at once. Ammo changes go Unload, change, Load,
 * so cargo is refunded under the old settings. A lost cannon leaves a null slot, a hidden copy and
 * a wreck, which the heal methods swap back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CannonBattery : MonoBehaviour {

	public batteryDirection dir;

	Ship ship;
	public eCargo ammoType = eCargo.ball;
	public Cannon[] cannon;
	public float size = 6;
	public float center;
	public bool doubleAmmo;
	float maxDelay = 10;
	float delay = 3;
	bool hidden;
	int cannonsCount = 3;
	bool noAmmo;
	/// <summary>
	/// Shared by every battery and indexed by the eCargo value cast to int, so its order must match
	/// the enum's first four values.
	/// </summary>
	static GameObject[] ammo;
	//поврежденные и починенные пушки
	Cannon[] cannonsCopy;
	GameObject[] cannonsDest;
	/// <summary>
	/// Elevation passed to Cannon.Fire, indexed by ammo type like the ammo prefabs.
	/// </summary>
	float[] angle = new float[]{
		5, 14, 1.5f, 2
	};
	static GameObject bigSmoke;
	
	static public GameObject[] GetAmmoPrefabs(){
		return ammo;
	}
	

	public virtual Ship GetShip(){
		return ship;
	}
		
	// Use this for initialization
	public virtual void  Awake (){
		if(ammo== null)
		{
			ammo = new GameObject[4];
			ammo[0] = (GameObject) Resources.Load("Ball");
			ammo[1] = (GameObject) Resources.Load("Ball_Chain");
			ammo[2] = (GameObject) Resources.Load("Ball_Crew");
			ammo[3] = (GameObject) Resources.Load("Ball_Expl");
		}
		
		ammoType = eCargo.ball;
		
		if(!GetComponent(typeof(MergeMesh))) gameObject.AddComponent(typeof(MergeMesh));
	}
	
	public virtual void  Init ( Ship   s ,   int count  ){
		// A negative count means keep every cannon and skip the mesh merge.
		bool needMerge = count>-1;
		ship = s;
		
		Component[] allChilds = gameObject.GetComponentsInChildren(typeof(Cannon));
		cannon = new Cannon[allChilds.Length];
		cannonsCopy = new Cannon[allChilds.Length];
		cannonsDest = new GameObject[allChilds.Length];
		for(int i=0; i<allChilds.Length; i++)
		{
			cannon[i] =  allChilds[i] as Cannon;
			// With more than 10 cannons the odd indices use low-res shots, and with more than 19
			// all do: 12 cannons gives indices 1, 3, 5, 7, 9 and 11.
			cannon[i].lowResShoot = allChilds.Length>10 && i%2>0 || allChilds.Length>19;
		}
		
		if(count<0) count = cannon.Length;
		//else need destroy some cannons
		for(int i=count; i<cannon.Length; i++)
		{
			cannonsCopy[i] = (Cannon)Instantiate(cannon[i] ,cannon[i].transform.position,cannon[i].transform.rotation);
			cannonsCopy[i].transform.parent = cannon[i].transform.parent;
			cannonsCopy[i].gameObject.SetActive(false);
			//создаем поврежденную пушку
			cannonsDest[i] = cannon[i].MakeDestroyed();
			cannon[i].DestroyNow();
			cannon[i] = null;
		}
		
		float damageMul = 1;
		// cannons2 takes precedence over cannons1. A player ship with gunnery and cannons2 gets
		// 1.2 × 1.2 = 1.44, and a non-player of rank 2 is further multiplied by 1.4.
		if(ship.manifest.upgrade!=null) if(ship.manifest.upgrade.Has(eUpgrade.cannons2)) damageMul = 1.2f; else
			if(ship.manifest.upgrade.Has(eUpgrade.cannons1)) damageMul = 1.1f;
		if(ship.party == eParty.player && Player.upgrade.Has(eUpg.gunnery)) damageMul *= 1.2f;
		
		if(ship.party != eParty.player) damageMul *= 1 + 0.2f*ship.rank;
		if(ship.party>eParty.team0 && ship.party <=eParty.orderRed) damageMul *=1.5f;
		
		// Both bounds start at 0, so local x = 0 is always inside the span: cannons at x 2..6 give
		// min 0, size 7 and centre 3.
		float max = 0;
		float min = 0;
		foreach(Cannon ca in cannon)
		{
			if(ca) if(ca.transform.localPosition.x>=max) max = ca.transform.localPosition.x;
			if(ca) if(ca.transform.localPosition.x<=min) min = ca.transform.localPosition.x;
		}
		size = max-min+1;
		center = (max+min)/2;
		
		foreach(Cannon ca in cannon)
		{
			if( ! ca) continue;
			float fromCenter = ca.transform.localPosition.x - center;
			// Cannons off centre are angled back toward it: a cannon 5 units right of centre gets
			// -2.
			ca.addAngle = (-fromCenter) * 0.4f;
			
			int div = (size< 10) ? 25 : 20;
			// The volley ripples from one end, with delay equal to distance from the starting end
			// over div plus up to 0.15 s of jitter. For a left battery with size 12, a cannon 10
			// units from max waits 0.5 s plus jitter.
			if(dir == batteryDirection.left) ca.SetDelay((max- ca.transform.localPosition.x)/div + Random.Range(0,0.15f) );
				else ca.SetDelay((ca.transform.localPosition.x-min)/div + Random.Range(0,0.15f) );
			ca.SetDamgeMul(damageMul);
		}
		
		// Picks the first of the four ammo types held in at least one unit per cannon slot, empty
		// slots included; if none qualify, the type set in Awake stays.
		for(int i =0; i<=3; i++)
		{
			int held = ship.manifest.hold.GetCount( (eCargo) i);
			if( held >= cannon.Length)
			{
				ammoType = (eCargo) i;
				break;
			}
		}
		
		if(needMerge&& count>0)
		{
			if(!GetComponent(typeof(MergeMesh))) 
			{
				Debug.Log(s.gameObject.name+" "+gameObject.name);
				gameObject.AddComponent(typeof(MergeMesh));
			}
			gameObject.SendMessage("MergeMeshNow");
		}
		
		// Load also resets the reload timer, so a battery starts each Init at full delay.
		Load();
	}
	
	public virtual float GetAngleOffset(){
		return size*0.2f;
	}
	
	public virtual void  FlipX (){
		dir = batteryDirection.left;
		
		// Cannons are unparented first so moving and turning the battery does not carry them. They
		// are then reparented and have their local z and x/y angles mirrored.
		Component[] allChilds = gameObject.GetComponentsInChildren(typeof(Cannon));
		cannon = new Cannon[allChilds.Length];
		for(int i=0; i<allChilds.Length; i++)
		{
			cannon[i] =  allChilds[i] as Cannon;
		}
		foreach(Cannon ca in cannon)
		{
			ca.transform.parent = null;
		}
		
		float tl = transform.localPosition.x *-1;
		Vector3 tp = transform.localPosition;
		tp.x = tl;
		transform.localPosition = tp;
		transform.Rotate(0,180,0);
		foreach(Cannon ca in cannon)
		{
			ca.transform.parent = transform;
			
			
			float tl1 = ca.transform.localPosition.z *-1;
			Vector3 tp1 = ca.transform.localPosition;
			tp1.z = tl1;
			ca.transform.localPosition = tp1;
			
			tl1 = ca.transform.localPosition.z + transform.localPosition.x*2;
			tp1 = ca.transform.localPosition;
			tp1.z = tl1;
			ca.transform.localPosition = tp1;
			
			ca.transform.Rotate(0,180,0);
			tl1 = ca.transform.localEulerAngles.x *-1;
			tp1 = ca.transform.localEulerAngles;
			tp1.x = tl1;
			ca.transform.localEulerAngles = tp1;
			
			tl1 = ca.transform.localEulerAngles.y *-1;
			tp1 = ca.transform.localEulerAngles;
			tp1.y = tl1;
			ca.transform.localEulerAngles = tp1;
		}
	}
	
	/// <summary>
	/// Removes the first existing cannon, reusing a copy already kept for that slot.
	/// </summary>
	public virtual void  RemoveOneCannon (){
		for(int i=0; i<cannon.Length; i++)
		{
			if(!cannon[i]) continue;
			if(!cannonsCopy[i])
			{
				cannonsCopy[i] = (Cannon)Instantiate(cannon[i]
					,cannon[i].transform.position
					,cannon[i].transform.rotation);
				cannonsCopy[i].transform.parent = cannon[i].transform.parent;
				cannonsCopy[i].gameObject.SetActive(false);
			}
			cannonsDest[i] = cannon[i].MakeDestroyed();
			cannon[i].DestroyNow();
			cannon[i] = null;
			break;
		}
	}
	
	//скрывает все пушки
	public virtual void  HideCannons (){
		hidden = true;
		renderer.enabled = false;
	}
	
	public virtual void  ShowCannons (){
		hidden = false;
		renderer.enabled = true;
	}
	
	public virtual void  Update (){
		// Counts down only while some cannon is loaded. Double shot reloads at 70% speed, so at
		// crew speed 1 the 10 s delay takes about 14.3 s.
		if(delay>0 && cannonsCount>0)
		{
			float mul = 1;
			if(IsDouble()) mul = 0.7f;
			delay -= Time.deltaTime * ship.CrewLoadCannonSpeed() * mul;
		}
	}
	
	public virtual bool  Ready (){
		return delay<=0;
	}
	
	public virtual float  LoadPercent (){
		// Delay 10 gives 0 and delay 2.5 gives 0.75.
		return 1 - delay/maxDelay;
	}
	
	/// <summary>
	/// Counts cannons still standing, while cannonsCount counts only those loaded by the last Load.
	/// </summary>
	public virtual int  GetExistingCannons (){
		int count =0;
		foreach(Cannon ca in cannon) if(ca) count++;
		return count;
	}
	
	public virtual int  GetCannonsCount (){
		return cannonsCount;
	}
	
	public virtual void  SetDouble ( bool    val  ){
		if(doubleAmmo == val) return;
		if(ammoType != eCargo.ball) return;
		// Unload must run before doubleAmmo changes, because IsDouble decides how much each cannon
		// refunds.
		if(ammoType == eCargo.ball) Unload();
		doubleAmmo = val;
		if(ammoType == eCargo.ball) Load();
	}
	
	public virtual bool  IsDouble (){
		return doubleAmmo && ammoType == eCargo.ball;
	}
	
	public virtual void  SetAmmo ( eCargo    a  ){
		if(ammoType == a) return;
		Unload();
		ammoType = a;
		Load();
	}
	
	//для тренировки (нет больших пушек)
	public virtual bool  NoAmmo (){
		return noAmmo;
	}
	
	public virtual eCargo  GetAmmo (){
		return ammoType;
	}
	
	/// <summary>
	/// Steps through the four types cyclically, skipping any with fewer than 2 in cargo, and falls
	/// back to the current type if all three others are short. From type 1, with type 2 at 1 and
	/// type 3 at 5, it picks 3. The earlier Unload returns ammo, so the counts include it.
	/// </summary>
	public virtual void  NextAmmo (){
		Unload();
		int i = (int)ammoType;
		ammoType = (eCargo) ((i+1)%4);
		if(ship.GetCargoCount((int)ammoType)<2)
		{
			ammoType = (eCargo) ((i+2)%4);
			if(ship.GetCargoCount((int)ammoType)<2)
			{
				ammoType = (eCargo) ((i+3)%4);
				if(ship.GetCargoCount((int)ammoType)<2) ammoType = (eCargo) (i%4);
			}
		}
		Load();
	}
	
	public virtual void  Unload (){
		int ammoCount;
		if(IsDouble())	ammoCount=2;
		else 			ammoCount=1;
		
		foreach( Cannon ca in cannon )
		{
			if(ca && ca.HasAmmo())
			{
				ca.Unload();
				ship.AddAmmo((int)ammoType, ammoCount);
			}
		}
	}
	
	public virtual void  Load (){
		if(Player.IsInBaseOrTown()) return;
		
		delay = maxDelay;
		cannonsCount =0;
		int ammoCount;
		if(IsDouble())	ammoCount=2;
		else			ammoCount=1;
		noAmmo = true;
		
		foreach( Cannon ca in cannon )
		{
			// Stock is checked per cannon, so a short hold loads only some cannons: 3 balls with
			// double shot loads just the first cannon, leaving 1.
			if(ca && ship.GetCargoCount((int)ammoType)>=ammoCount)
			{
				cannonsCount ++;
				
				ca.LoadAmmo(ammo[(int)ammoType]);
				ship.AddAmmo((int)ammoType, - ammoCount);
				
				noAmmo = false;
			}
		}
	}
	
	public virtual List<int> Fire (){
		// Returns null outside multiplayer; in multiplayer it returns the indices fired, which is
		// an empty list when not ready.
		List<int> firedCannons = null;
		if(MultiplayerGame.instance) firedCannons = new List<int>();

		if(!Ready() )
		{
			return firedCannons;
		}
		
		bool fire = false;
		
		for(int i=0; i<cannon.Length; i++)
		{
			if(cannon[i] && cannon[i].HasAmmo())
			{
				StartCoroutine(cannon[i].Fire(angle[(int)ammoType] ,IsDouble(), ship.party));
				fire = true;
				if(firedCannons!=null) firedCannons.Add(i);
			}
		}
		// Reloading right after firing restarts the full delay and takes the next volley's ammo
		// from cargo at once.
		Load();
		
		if(fire)
		{
			StartCoroutine( CreateFireSmokes() );
		}
		return firedCannons;
	}
	
	public virtual IEnumerator  CreateFireSmokes (){
		if(!bigSmoke) bigSmoke = (GameObject) Resources.Load("Shoot_BigSmoke");
		
		// Puffs go at odd fractions of the width: size 30 gives slices 6, with puffs at 1/6, 3/6 and
		// 5/6.
		int slices = (int) (size/12 +1);
		slices *= 2;
		float div = 1.0f/slices;
		Vector3 pos;
		
		Quaternion q = Quaternion.LookRotation(Vector3.up);
		for(int i=1; i<=slices; i+=2)
		{
			yield return new WaitForSeconds(0.4f);
			// Puff offsets run across the battery's width from centre - size/2 toward centre +
			// size/2, each one 10 units ahead at height 5.
			pos = transform.position + transform.forward*10 + transform.right*(center - size/2 + size*i*div);
			pos.y = 5;
			GameObject smoke = (GameObject) Instantiate(bigSmoke, pos ,q);
			Destroy(smoke, 9.5f);
		}
	}
	
	public virtual void  NetFire ( List<int>   firedCannons  , int   ammoT  ,   bool  doubleA  ){
		// Replays a remote volley without waiting for reload: it adopts the sender's ammo settings
		// and fires only the listed slots. Out-of-range indices and destroyed slots are skipped.
		// Each cannon takes at most what the cargo still holds.
		delay = 0;
		Unload();
		ammoType = (eCargo) ammoT;
		doubleAmmo = doubleA;
		bool fired = false;
		for(int i=0; i<firedCannons.Count; i++)
		if(firedCannons[i]>=0 && firedCannons[i] < cannon.Length)
		if(cannon[firedCannons[i]])
		{
			Cannon ca = cannon[firedCannons[i]];
			
			if(ca.HasAmmo()) ca.Unload();
			ca.LoadAmmo(ammo[(int)ammoType]);
			int ammoCount = (!doubleAmmo) ? 1 : 2;
			ammoCount = Mathf.Min(ship.GetCargoCount((int)ammoType), ammoCount);
			ship.AddAmmo((int)ammoType, -ammoCount);
			
			StartCoroutine(ca.Fire(angle[(int)ammoType], doubleAmmo, ship.party));
			fired = true;
		}
		if(fired)
		{
			StartCoroutine( CreateFireSmokes() );
		}
	}
	
	//попадание
	public virtual bool  Hit (){
		// A random slot is picked, so a hit on an already empty slot returns false and changes
		// nothing.
		if(cannon==null || cannon.Length <1) return false;
		int i = Random.Range(0, cannon.Length);
		if(!cannon[i]) return false;
		
		if(!cannonsCopy[i])
		{
			cannonsCopy[i] = (Cannon)Instantiate(cannon[i]
				,cannon[i].transform.position
				,cannon[i].transform.rotation);
			cannonsCopy[i].transform.parent = cannon[i].transform.parent;
			cannonsCopy[i].gameObject.SetActive(false);
		}
		// Keeps the loaded count in step, since this cannon's ammo is lost with it rather than
		// refunded.
		if(cannon[i].HasAmmo()) cannonsCount --;
		cannonsDest[i] = cannon[i].MakeDestroyed();
		StartCoroutine( cannon[i].FlyAway() );
		cannon[i] = null;
		
		gameObject.SendMessage("MergeMeshNow");
		return true;
	}
	
	//после захвата порта
	public virtual void  HealAllCannons (){
		// Restores every slot that has a kept copy, deleting its wreck; slots lost without a copy
		// stay empty.
		for(int i=0; i<cannon.Length; i++)
		{
			if(!cannon[i] && cannonsCopy[i])
			{
				if(cannonsDest[i])
				{
					cannonsDest[i].SetActive(false);
					Destroy(cannonsDest[i]);
					cannonsDest[i] = null;
				}
				cannon[i] = cannonsCopy[i];
				cannonsCopy[i] = null;
				cannon[i].gameObject.SetActive(true);
			}
		}
		
		gameObject.SendMessage("MergeMeshNow");
	}
	
	/// <summary>
	/// Restores only the first repairable slot and returns false when none exists.
	/// </summary>
	public virtual bool  HealCannon (){
		for(int i=0; i<cannon.Length; i++)
		{
			if(!cannon[i] && cannonsCopy[i])
			{
				if(cannonsDest[i])
				{
					cannonsDest[i].SetActive(false);
					Destroy(cannonsDest[i]);
					cannonsDest[i] = null;
				}
				cannon[i] = cannonsCopy[i];
				cannonsCopy[i] = null;
				cannon[i].gameObject.SetActive(true);
				
				gameObject.SendMessage("MergeMeshNow");
				return true;
			}
		}
		return false;
	}
	
	public virtual float  GetRange (){
		float range = 100;
		switch(ammoType)
		{
			case eCargo.chainball: range = 130; break;
			case eCargo.crewball: range = 50; break;
			case eCargo.explball: range = 70; break;
			// Double shot trades range for weight: 40 instead of 120.
			case eCargo.ball:
				if(doubleAmmo) range = 40;
				else range = 120;
			break;
		}
		return range;
	}
	

}//Class
