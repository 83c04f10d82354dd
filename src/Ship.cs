using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A ship at sea: party, rudder and sails move it with the wind each frame; two hull sides and two
/// sail groups take hits; crew, cargo and ammo live in its manifest; batteries and mortars fire.
/// Speeds are knots, moved as world units a second.
/// </summary>
[System.Serializable]
public class Ship : MonoBehaviour
{
	public eParty party = eParty.player;
	public eShipMode mode = eShipMode.sail;
	public Manifest manifest;
	// Rudder angle in degrees; plus turns to the right.
	public float stern;
	public float maxStern = 40;
	// Width, height with masts, length.
	public Vector3 sizeV = new Vector3(5, 16, 18);
	public float deadAngle = 20;
	public float deadAngleCos = 0.94f;
	// Degrees a second the ship turns now.
	public float turnSpeed;
	public int rank;
	public Renderer hullForDestruction;
	public int usedRepairKits;
	public int usedWoodCraft;
	public int usedSailCraft;
	// Set on ships that another device steers in a multiplayer game.
	public bool multiplayerClient;

	ShipDataElement data;
	float speed;
	bool sailFront = true;
	bool sailBack = true;
	// Hull points of the left and right side, sail points of the front and back group.
	float[] hullHP = new float[2];
	float[] sailHP = new float[2];
	List<CannonBattery> batteries = new List<CannonBattery>();
	List<Mortar> mortars = new List<Mortar>();
	RigElement[] rig = new RigElement[0];
	bool alive = true;
	bool started;
	int sternFrame = -10;
	eParty partyBeforeWhiteFlag;
	eParty lastHitParty = eParty.whiteFlag;
	bool checkedTreasureMap;
	batteryDirection lastFireDir = batteryDirection.right;
	static GameObject barrelPrefab;
	static GameObject oilPrefab;

	public virtual void Init(Manifest m)
	{
		manifest = m;
		m.ship = this;
	}

	public virtual void OnEnable()
	{
		ShipsManager.Add(this);
	}

	public virtual void OnDisable()
	{
		ShipsManager.Remove(this);
	}

	public virtual void Start()
	{
		data = (ShipDataElement)GetComponent(typeof(ShipDataElement));
		// A ship placed without a manifest (a floating crate) makes its own.
		if (manifest == null)
		{
			Manifest m = new Manifest();
			m.Init(eManifest.ship, data.id);
			Init(m);
		}
		if (data.type == eShipType.cargo)
			party = partyBeforeWhiteFlag = eParty.whiteFlag;
		deadAngle = data.GetDeadAngle(manifest);
		deadAngleCos = data.GetDeadAngleCos(manifest);
		hullHP[0] = hullHP[1] = data.hull;
		sailHP[0] = sailHP[1] = data.sail;
		rig = GetComponentsInChildren<RigElement>();
		SetupBatteries();
		UpdateRig();
		started = true;
	}

	// Front and back batteries need their upgrade; a lone right battery is mirrored to the left;
	// cannons lost earlier (manifest.guns) stay lost.
	void SetupBatteries()
	{
		foreach (CannonBattery b in GetComponentsInChildren<CannonBattery>())
		{
			if ((b.dir == batteryDirection.front && !manifest.upgrade.Has(eUpgrade.cannonFront))
				|| (b.dir == batteryDirection.back && !manifest.upgrade.Has(eUpgrade.cannonBack)))
			{
				// Off at once: Destroy waits for the frame's end and the battery would update unset.
				b.gameObject.SetActive(false);
				Destroy(b.gameObject);
			}
			else
				batteries.Add(b);
		}
		if (!batteries.Exists(b => b.dir == batteryDirection.left))
			foreach (CannonBattery b in batteries.ToArray())
				if (b.dir == batteryDirection.right)
				{
					CannonBattery l = (CannonBattery)Instantiate(b);
					l.transform.parent = b.transform.parent;
					l.transform.localPosition = b.transform.localPosition;
					l.transform.localRotation = b.transform.localRotation;
					l.FlipX();
					batteries.Add(l);
				}
		int total = 0;
		foreach (CannonBattery b in batteries)
			total += b.GetComponentsInChildren<Cannon>().Length;
		int missing = manifest.guns < 0 ? 0 : Mathf.Max(0, total - manifest.guns);
		foreach (CannonBattery b in batteries)
		{
			int n = b.GetComponentsInChildren<Cannon>().Length;
			int k = Mathf.Min(n, missing);
			missing -= k;
			b.Init(this, n - k);
		}
	}

	public virtual void Update()
	{
		if (!started || !alive)
			return;
		// A rudder nobody holds goes back to the middle.
		if (Time.frameCount > sternFrame + 1)
			stern = Mathf.MoveTowards(stern, 0, 20 * Time.deltaTime);
		float target = (Player.IsInBaseOrTown() || IsMultiplayerClient()) ? 0 : TargetSpeed();
		speed = Mathf.MoveTowards(speed, target, (target > speed ? 1f : 1.5f) * Time.deltaTime);
		// The rudder bites better with speed; sails set only fore or aft turn the ship as well.
		float grip = Mathf.Clamp01(0.3f + speed / Mathf.Max(1, data.speed.x));
		turnSpeed = stern / maxStern * data.speed.z * grip;
		if (sailFront != sailBack)
			turnSpeed += (sailFront ? 6 : -6) * Mathf.Sign(Vector3.Dot(Weather.windDir, transform.right));
		transform.Rotate(0, turnSpeed * Time.deltaTime, 0);
		transform.position += transform.forward * speed * Time.deltaTime;
	}

	// Wind from astern gives the full speed, a beam wind the side speed, close-hauled at the dead
	// angle half of it, and inside the dead angle nothing.
	float TargetSpeed()
	{
		float w = Vector3.Dot(Weather.windDir, transform.forward);
		float f = w >= 0 ? Mathf.Lerp(data.speed.y, data.speed.x, w) : w > -deadAngleCos ? data.speed.y * (1 + 0.5f * w / deadAngleCos) : 0;
		f *= GetSailArea() * (0.6f + 0.4f * Mathf.Min(HullCondition(true), HullCondition(false)));
		if (mode == eShipMode.guns)
			f *= 0.75f;
		if (manifest.crew < ShipData.GetMinCrew(manifest.typeID))
			f *= 0.5f;
		return f;
	}

	public virtual float GetSpeed()
	{
		return speed;
	}

	// The part of the sails set and whole: front 0.4, back 0.6.
	public virtual float GetSailArea()
	{
		return (sailFront ? 0.4f * SailConditionFront() : 0) + (sailBack ? 0.6f * SailConditionBack() : 0);
	}

	public virtual void FullSail() { SetSails(true, true); }
	public virtual void FrontSail() { SetSails(true, false); }
	public virtual void BackSail() { SetSails(false, true); }
	public virtual void Stop() { SetSails(false, false); }

	void SetSails(bool front, bool back)
	{
		if (sailFront == front && sailBack == back)
			return;
		sailFront = front;
		sailBack = back;
		UpdateRig();
	}

	void UpdateRig()
	{
		foreach (RigElement r in rig)
			if (r)
			{
				bool f = r.segment == RigSegment.bow;
				r.SetSail(f ? sailFront : sailBack, f ? SailConditionFront() : SailConditionBack());
			}
	}

	public virtual void SetStern(float a)
	{
		stern = Mathf.Clamp(a, -maxStern, maxStern);
		sternFrame = Time.frameCount;
	}

	public virtual void SternLeft()
	{
		SetStern(stern - 60 * Time.deltaTime);
	}

	public virtual void SternRight()
	{
		SetStern(stern + 60 * Time.deltaTime);
	}

	// ---- condition: 1 whole, 0 gone

	public virtual float HullCondition(bool right)
	{
		return hullHP[right ? 1 : 0] / Mathf.Max(1, data ? data.hull : 1);
	}

	public virtual float SailConditionFront()
	{
		return sailHP[0] / Mathf.Max(1, data ? data.sail : 1);
	}

	public virtual float SailConditionBack()
	{
		return sailHP[1] / Mathf.Max(1, data ? data.sail : 1);
	}

	// The flag names the other side than HullCondition's (see Window_RepairKit).
	public virtual void RepairHull(bool left, float amount)
	{
		int i = left ? 0 : 1;
		hullHP[i] = Mathf.Min(data.hull, hullHP[i] + amount);
	}

	public virtual void RepairSail(bool back, float amount)
	{
		int i = back ? 1 : 0;
		sailHP[i] = Mathf.Min(data.sail, sailHP[i] + amount);
		UpdateRig();
	}

	public virtual void RepairCannons(int n)
	{
		for (int i = 0; i < n; i++)
			foreach (CannonBattery b in batteries)
				if (b && b.HealCannon())
					break;
		int full = data.GetTotalGunsCount(manifest.upgrade.Has(eUpgrade.cannonFront), manifest.upgrade.Has(eUpgrade.cannonBack));
		manifest.guns = Mathf.Min(full, GetGunsTotalCount() + n);
	}

	public virtual void RemoveOneCannon()
	{
		CannonBattery most = null;
		foreach (CannonBattery b in batteries)
			if (b && (!most || b.GetExistingCannons() > most.GetExistingCannons()))
				most = b;
		if (most)
			most.RemoveOneCannon();
		manifest.guns = Mathf.Max(0, GetGunsTotalCount() - 1);
	}

	public virtual int GetGunsTotalCount()
	{
		return manifest.GetTotalGunsCount();
	}

	// ---- hits; the projectile leaves where it hit and where it flew in CannonBall_Fort.hitPos and hitDir:
	// the sail group comes from the place, the hull side from where the shot came from

	public virtual void Hit(float damage, hpType type, eParty byParty)
	{
		if (!alive || data.type == eShipType.cargo)
			return;
		lastHitParty = byParty;
		Vector3 local = transform.InverseTransformPoint(CannonBall_Fort.hitPos);
		if (type == hpType.sail)
		{
			int g = local.z > 0 ? 0 : 1;
			sailHP[g] = Mathf.Max(0, sailHP[g] - damage);
			UpdateRig();
			return;
		}
		int s = transform.InverseTransformDirection(CannonBall_Fort.hitDir).x < 0 ? 1 : 0;
		// A shot along the deck from the bow does half as much again.
		if (type == hpType.bow)
			damage *= 1.5f;
		hullHP[s] = Mathf.Max(0, hullHP[s] - damage);
		if (Random.value < 0.15f)
			foreach (CannonBattery b in batteries)
				if (b && b.dir == (s > 0 ? batteryDirection.right : batteryDirection.left) && b.Hit())
				{
					manifest.guns = Mathf.Max(0, GetGunsTotalCount() - 1);
					break;
				}
		if (hullHP[s] <= 0)
			MakeDestroyed();
	}

	// Crew lost; a ship left with no crew, or an AI ship below its minimum, strikes its flag.
	public virtual void HitCrewDirect(int d, eParty byParty)
	{
		if (!alive)
			return;
		lastHitParty = byParty;
		manifest.crew = Mathf.Max(0, manifest.crew - d);
		bool mine = party == eParty.player || (MultiplayerGame.instance && Party.IsPlayer(party));
		if (party != eParty.whiteFlag && (manifest.crew == 0 || (!mine && manifest.crew < ShipData.GetMinCrew(manifest.typeID))))
		{
			SetParty(eParty.whiteFlag);
			Stop();
			SendMessage("SetBehaviour", eAI.stay, SendMessageOptions.DontRequireReceiver);
			if (mine)
				ShipControl.UpdateShips();
		}
	}

	public virtual void MakeDestroyed()
	{
		alive = false;
		speed = 0;
		Stop();
		if (party == eParty.player)
		{
			Player.RemoveManifest(manifest);
			ShipControl.UpdateShips();
		}
		else if (lastHitParty == eParty.player)
			Player.AddExperience(5 * (1 + ShipData.tier[(int)data.type]));
		StartCoroutine(Sink());
	}

	IEnumerator Sink()
	{
		for (float t = 0; t < 8; t += Time.deltaTime)
		{
			transform.position += Vector3.down * 2 * Time.deltaTime;
			transform.Rotate(3 * Time.deltaTime, 0, 2 * Time.deltaTime);
			yield return null;
		}
		Destroy(gameObject);
	}

	public virtual bool IsAlive()
	{
		return alive;
	}

	public virtual void Remove()
	{
		alive = false;
		Destroy(gameObject);
	}

	public virtual bool IsMultiplayerClient()
	{
		return MultiplayerGame.instance && multiplayerClient;
	}

	// ---- party and flag

	public virtual void SetParty(eParty p)
	{
		if (p == eParty.whiteFlag && party != eParty.whiteFlag)
			partyBeforeWhiteFlag = party;
		party = p;
	}

	public virtual eParty GetPartyBeforWhiteFlag()
	{
		return partyBeforeWhiteFlag;
	}

	public virtual bool DidCheckedFindTreasureMapInCapturedShip()
	{
		return checkedTreasureMap;
	}

	public virtual void SetCheckedFindTreasureMapInCapturedShip()
	{
		checkedTreasureMap = true;
	}

	public virtual void SetColor(Color c)
	{
		foreach (RigElement r in rig)
			if (r && r.renderer)
				r.renderer.material.color = c;
	}

	// ---- crew, cargo and ammo

	// Reload speed follows the crew: a full crew 1, an empty one 0.3.
	public virtual float CrewLoadCannonSpeed()
	{
		return 0.3f + 0.7f * Mathf.Clamp01((float)manifest.crew / Mathf.Max(1, ShipData.GetCrew(manifest)));
	}

	public virtual int GetCargoCount(int type)
	{
		return manifest.hold.GetCount((eCargo)type);
	}

	public virtual void AddAmmo(int type, int n)
	{
		manifest.hold.Add((eCargo)type, n);
	}

	public virtual void SetAmmoAll(eAmmo a)
	{
		foreach (CannonBattery b in batteries)
			if (b)
				b.SetAmmo((eCargo)(int)a);
	}

	public virtual void ThrowBarrel()
	{
		if (!barrelPrefab)
			barrelPrefab = (GameObject)Resources.Load("BarrelTrap");
		Throw(barrelPrefab, eCargo.barrelTrap);
	}

	public virtual void ThrowOil()
	{
		if (!oilPrefab)
			oilPrefab = (GameObject)Resources.Load("OilTrap");
		Throw(oilPrefab, eCargo.oil);
	}

	// Drops one from the hold astern; the trap lies there a minute.
	void Throw(GameObject prefab, eCargo c)
	{
		manifest.hold.Add(c, -1);
		if (prefab)
			Destroy(Instantiate(prefab, transform.position - transform.forward * (sizeV.z * 0.6f + 3), Quaternion.identity), 60);
	}

	// ---- firing

	public virtual bool CanFire(batteryDirection d)
	{
		return alive && mode != eShipMode.cargo && party != eParty.whiteFlag
			&& batteries.Exists(b => b && b.dir == d && b.Ready() && b.GetCannonsCount() > 0);
	}

	// A broadside from every battery on that side; the mortars fire with it.
	public virtual void Fire(batteryDirection d)
	{
		if (!CanFire(d))
			return;
		lastFireDir = d;
		foreach (CannonBattery b in batteries)
			if (b && b.dir == d)
				b.Fire();
		foreach (Mortar m in mortars)
			if (m)
				m.Fire();
	}

	// AI: fire, then change the shot when it ran out or now and then for another kind.
	public virtual void FireAndChange(batteryDirection d)
	{
		Fire(d);
		foreach (CannonBattery b in batteries)
			if (b && b.dir == d && (b.NoAmmo() || Random.value < 0.25f))
				b.NextAmmo();
	}

	public virtual void RegisterMortar(Mortar m)
	{
		mortars.Add(m);
	}

	// Bearing from the bow to the nearest enemy, else to the side that fired last.
	public virtual float GetMortarAngle()
	{
		Ship t = ShipsManager.FindNearestShipEnemyParty(this);
		if (t)
		{
			Vector3 v = t.transform.position - transform.position;
			return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg - transform.eulerAngles.y;
		}
		return lastFireDir == batteryDirection.right ? 90 : lastFireDir == batteryDirection.left ? -90 : lastFireDir == batteryDirection.front ? 0 : 180;
	}
}
