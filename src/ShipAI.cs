/*
 * Steers and fights with an AI-controlled ship each frame, using a target and flags that its own
 * timed coroutines keep up to date. Start waits one second and does nothing more in a base or
 * town. Otherwise it creates a fixed start-point object, launches coroutines for obstacle probing,
 * target choice, distance from home and ammo choice, and only then sets ready. The coroutines
 * write shared fields (emergencyTurn, target, attackDistance, backToStartPoint) that Update reads.
 * Update works through a priority order: emergency turn, return home, multiplayer area boundary,
 * headwind recovery, behaviour-specific steering, then firing. IsOnDuty gates both the coroutines'
 * work and Update.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShipAI : MonoBehaviour
{
	public Ship target = null;
	public Ship ship;
	/// <summary>
	/// Static, so one value is shared by every ShipAI. Any instance's Awake clears it for all
	/// ships, and while it is true Update fires no battery.
	/// </summary>
	public static bool holdFire = false;
	public eAI type = eAI.attack;
	private bool ready = false;
	/// <summary>
	/// Signed countdown written by CheckCollision: +1 turns with SternRight and -1 with SternLeft.
	/// Update moves it toward zero by deltaTime and clears it within 0.1, which gives about 0.9
	/// seconds of turning.
	/// </summary>
	private float emergencyTurn = 0;
	/// <summary>
	/// Time.time before which no barrel or oil drop is tried.
	/// </summary>
	private float barrelTime = 0;
	public Transform startPoint = null;
	/// <summary>
	/// Recomputed by CheckTarget from both hull lengths whenever a target is found.
	/// </summary>
	private float attackDistance = 50;
	public bool backToStartPoint = false;

	/// <summary>
	/// Set by StartFight and cleared by EndFight. While it is true, IsOnDuty is false and the ship
	/// is not steered.
	/// </summary>
	bool abordageFight = false;
	/// <summary>
	/// Hysteresis for attack mode. With two hulls of sizeV.z 20, attackDistance is 10 + 40 * 0.7 =
	/// 38. The ship enters guns mode under 38 and returns to sail mode only beyond 78.
	/// </summary>
	float attackDistBias = 0;
	/// <summary>
	/// Stays true once the ship leaves the multiplayer allowed area, until Update brings it back.
	/// </summary>
	bool multiBackToAllowedArea = false;


	static int layerMaskShip = 16384;
	static int layerMaskShipAndFire = 81920;
	static int layerMaskShipAndFireAndTrap = 212992;

	public virtual void Awake ()
	{
		ship = gameObject.GetComponent (typeof(Ship)) as Ship;
		holdFire = false;
	}

	public virtual IEnumerator Start ()
	{
		yield return new WaitForSeconds (1.0f);

		// Returning here leaves ready false and startPoint null, so IsOnDuty stays false and
		// Update never steers this ship.
		if (Player.IsInBaseOrTown ()) {
			yield break;
		}


		// A separate object keeps the start point fixed in the world while the ship moves.
		// OnDisable destroys it.
		GameObject go = new GameObject ();

		startPoint = go.transform;
		startPoint.position = transform.position;

		go.name = "Start Point for " + gameObject.name;


		StartCoroutine (CheckCollision ());
		StartCoroutine (CheckTarget ());
		StartCoroutine (CheckDistanceFromStartPoint ());

		// Random.Range with ints excludes the upper bound, so this adds 0–6 barrel traps and 0–2
		// oil, each only when the player owns that upgrade.
		if (type == eAI.escape && ship.party != eParty.player) {
			if (Player.upgrade.Has (eUpgrade.Mines))
				ship.manifest.hold.Add (eCargo.barrelTrap, Random.Range (0, 7));
			if (Player.upgrade.Has (eUpgrade.Oil))
				ship.manifest.hold.Add (eCargo.oil, Random.Range (0, 3));
		}

		// Set last so Update acts only after startPoint exists.
		ready = true;

		StartCoroutine (PlayerAIChooseAmmo ());
	}

	public virtual void OnDisable ()
	{
		if (startPoint)
			Destroy (startPoint.gameObject);
	}

	/// <summary>
	/// Cargo is never stored as type: it becomes escape with cargo ship mode. Any other behaviour
	/// takes a ship out of cargo mode into sail mode. Choosing escape moves the start point to the
	/// current position, so the return-home leash is measured from where the escape began.
	/// </summary>
	public virtual void SetBehaviour (eAI t)
	{
		if (t == eAI.cargo) {
			if (ship.mode != eShipMode.cargo)
				ship.mode = eShipMode.cargo;
			t = eAI.escape;
		} else {
			if (ship.mode == eShipMode.cargo)
				ship.mode = eShipMode.sail;
		}

		type = t;

		if (type == eAI.escape && startPoint)
			startPoint.position = transform.position;

		if (type == eAI.stay)
			ship.Stop ();
	}

	public virtual IEnumerator CheckCollision ()
	{
		yield return new WaitForSeconds (Random.Range (1.0f, 3.0f));
		// Each second, sphere-casts forward from just outside both sides of the hull and starts an
		// emergency turn when either probe hits something.
		for (;;) {
			yield return new WaitForSeconds (1.0f);

			if (IsOnDuty () && ship.GetSailArea () > 0) {

				int layerMask;
				if (ship.party == eParty.player || MultiplayerGame.instance) {
					layerMask = layerMaskShipAndFireAndTrap;
				}
				else {
					layerMask = layerMaskShipAndFire;
				}
				int r = 2; // eps
				Vector3 pos = transform.position;
				// Offset puts each probe 0.6 of the hull width plus the probe radius to the side.
				Vector3 dx = transform.right * (ship.sizeV.x * 0.6f + r);
				RaycastHit hit = new RaycastHit();
				// The probe lengthens with speed: a hull of sizeV.z 30 at speed 4 gives 45 + 20 =
				// 65.
				float length = ship.sizeV.z * 1.5f + ship.GetSpeed() * 5;
				float distR = length;
				// Both side probes start at length and hit.distance cannot exceed it, so a sum of
				// twice the length means neither probe hit anything.
				float distL = length;

				if (Physics.SphereCast (pos + dx, r, transform.forward, out hit, length, layerMask))
					distR = hit.distance;
				if (Physics.SphereCast (pos - dx, r, transform.forward, out hit, length, layerMask))
					distL = hit.distance;

				if (distR + distL >= 2 * length)
					continue;

				// The side with the nearer hit decides the turn. A closer right-hand hit sets -1,
				// so Update steers with SternLeft; equal distances pick +1.
				if (distR < distL) {
					emergencyTurn = -1;
				}
				else {
					emergencyTurn = 1;
				}
				ship.FullSail ();
			}
		}

	}

	/// <summary>
	/// Returns true only if the first ship-layer hit within 100 units along that battery's
	/// direction belongs to the target, identified as the hit collider's grandparent. Front and
	/// back probes use radius 1. A target must be set before calling.
	/// </summary>
	public virtual bool CastFire (batteryDirection d)
	{
		Vector3 pos = transform.position; 
		int     r = 2;  // eps
		Vector3 vec = new Vector3();
		Vector3 offset = new Vector3();
	
		if (d == batteryDirection.right) {
			vec = transform.right; 
			offset = transform.right * (ship.sizeV.x * 0.6f + r);

		} else if (d == batteryDirection.left) {
			vec = -transform.right; 
			offset = transform.right * (ship.sizeV.x * (-0.6f) - r);

		} else if (d == batteryDirection.front) {
			r = 1;
			vec = transform.forward; 
			offset = transform.forward * (ship.sizeV.z * 0.6f + r);

		} else if (d == batteryDirection.back) {
			r = 1;
			vec = -transform.forward; 
			offset = transform.forward * (ship.sizeV.z * (-0.6f) - r);
		}

		RaycastHit hit = new RaycastHit();
		return   Physics.SphereCast (pos + offset, r, vec, out hit, 100, layerMaskShip) 
			&& hit.collider.transform.parent 
			&& hit.collider.transform.parent.parent
			&& hit.collider.transform.parent.parent.gameObject == target.gameObject;
	}

	public virtual IEnumerator CheckDistanceFromStartPoint ()
	{
		yield return new WaitForSeconds (Random.Range (30.0f, 45.0f));
		for (;;) {
			if (IsOnDuty ()) {
				// Squared distance is compared with squared thresholds, which avoids a square
				// root.
				float dist = (transform.position - startPoint.position).sqrMagnitude;

				// Hysteresis: the flag clears under 550 and sets beyond 3000 for player ships, or
				// beyond 700 for others. Between the thresholds it keeps its last value. Update
				// reads it only for escape and sailAway ships.
				if (ship.party == eParty.player) {
					if (dist < Mathf.Pow (550, 2))
						backToStartPoint = false;
					else if (dist > Mathf.Pow (3000, 2))
						backToStartPoint = true;
				} else {
					if (dist < Mathf.Pow (550, 2))
						backToStartPoint = false;
					else if (dist > Mathf.Pow (700, 2))
						backToStartPoint = true;
				}
			}

			yield return new WaitForSeconds (10.0f);
		}
	}

	public virtual IEnumerator CheckTarget ()
	{
		yield return new WaitForSeconds (Random.Range (2.0f, 5.0f));
		for (;;) {
			if (IsOnDuty ()) {
				
				// Follow ships track the ship returned by ShipControl.GetShip. Other behaviours
				// take the nearest ship of an enemy party, and finding none stops the ship.
				if (type == eAI.follow)
					target = ShipControl.GetShip();
				else
					target = ShipsManager.FindNearestShipEnemyParty (ship);
				
				if (!target) {
					ship.Stop ();
				} else {
					ship.FullSail ();
					attackDistance = 10.0f + (ship.sizeV.z + target.sizeV.z) * 0.7f;
				}
			}
			yield return new WaitForSeconds (10.0f);
		}
	}

	public virtual void StartFight ()
	{
		abordageFight = true;
	}

	public virtual void EndFight ()
	{
		abordageFight = false;
	}

	public virtual bool IsOnDuty ()
	{
		return !ship.IsMultiplayerClient() && !abordageFight 
		       && !(MultiplayerGame.instance && !MultiplayerGame.instance.IsGameStarted()) 
			   && ready && type != eAI.stay && ship.party != eParty.whiteFlag && ship != ShipControl.GetShip();
	}

	public virtual void Update ()
	{
		if (ship.IsMultiplayerClient()) {
			return;
		}

		// Runs before the duty check because IsOnDuty is always false for stay. It stops a stay
		// ship moving faster than 1 on any frame.
		if (type == eAI.stay && ship.GetSpeed () > 1 && ship != ShipControl.GetShip ()) {
			ship.Stop ();
			return;
		}


		if (!IsOnDuty ())
			return;

		// An emergency turn overrides every other steering decision until it counts down.
		if (Mathf.Abs (emergencyTurn) > 0.1f) {
			if (emergencyTurn > 0) {
				ship.SternRight ();
				emergencyTurn -= Time.deltaTime;
			} else {
				ship.SternLeft ();
				emergencyTurn += Time.deltaTime;
			}
			if (Mathf.Abs (emergencyTurn) <= 0.1f) {
				emergencyTurn = 0;
				ship.FullSail ();
			}
			return;
		}

		if ((type == eAI.escape || type == eAI.sailAway) && backToStartPoint) {
			SailBackToStartPoint ();
			return;
		}

		if (MultiplayerGame.instance) {
			if (multiBackToAllowedArea) {
				// While returning, the check passes an extent of ten hull lengths on x and z. The
				// return ends once that check passes or the ship is within three hull lengths of
				// the start point.
				if (MultiplayerGame.instance.IsPointOutsideAllowedArea (transform.position, new Vector3 (ship.sizeV.z * 10, 0, ship.sizeV.z * 10))) {
					if (SailBackToStartPoint () < (ship.sizeV.z * 3))
						multiBackToAllowedArea = false;
				} else {
					multiBackToAllowedArea = false;
				}
				return;
			} else if (MultiplayerGame.instance.IsPointOutsideAllowedArea (transform.position)) {
				multiBackToAllowedArea = true;
				return;
			}
		}

		if (!target)
			return;

		// Drops a target that is now in the same party or under a white flag; CheckTarget picks a
		// new one later.
		if (type != eAI.follow && (target.party == ship.party || target.party == eParty.whiteFlag)) {
			target = null;
			return;
		}

		Vector3 trg = target.transform.position - transform.position;
		float dist = trg.magnitude;
		// sideDiff and forwardDiff are the cosines between the target direction and the right and
		// forward axes. A positive sideDiff means the target lies to the right.
		float sideDiff = Vector3.Dot (trg / dist, transform.right);
		float forwardDiff = Vector3.Dot (trg / dist, transform.forward);
		float forwardWind = Vector3.Dot (Weather.windDir, transform.forward);

		// When the heading falls inside the dead angle against the wind, the ship trims its sails
		// by the side wind and turns according to ship.stern until it leaves that angle.
		if (forwardWind < -ship.deadAngleCos) {
			float sideWind = Vector3.Dot (Weather.windDir, transform.right);
			if (sideWind * ship.stern < 0) {
				ship.BackSail ();
			} else {
				ship.FrontSail ();
			}
			if (ship.stern > 0) {
				ship.SternRight ();
			} else {
				ship.SternLeft ();
			}
			return;
		}


		ship.FullSail ();

		float windBias;

		if (type == eAI.follow) {
			if (dist > 250) {
				if (ship.mode != eShipMode.sail)
					ship.mode = eShipMode.sail;

				// If neither the target direction nor the current heading is within 0.9 of the
				// dead-angle cosine, the ship steers toward the target side. Otherwise it turns by
				// the sign of the side wind to tack. A ±0.2 dead band keeps the course, except
				// that a target behind forces a right turn.
				windBias = Vector3.Dot (Weather.windDir, trg / dist);
				if (windBias >= -ship.deadAngleCos * 0.9f || forwardWind >= -ship.deadAngleCos * 0.9f) {
					windBias = sideDiff;
				} else {
					windBias = Mathf.Sign (Vector3.Dot (Weather.windDir, transform.right));
				}
				if (windBias > 0.2f) {
					ship.SternRight ();
				} else if (windBias < -0.2f) {
					ship.SternLeft ();
				} else if (forwardDiff < 0) {
					ship.SternRight ();
				}


			} else if (dist < 150) {
				ship.Stop ();
			}

		} else {
			if (type == eAI.attack) {
				if (dist < attackDistance + attackDistBias) {
					if (ship.mode != eShipMode.guns)
						ship.mode = eShipMode.guns;

					attackDistBias = 40;
					// A target ahead-right or behind-left gives a positive product and SternLeft;
					// every other quadrant gives SternRight.
					if (sideDiff * forwardDiff > 0)
						ship.SternLeft ();
					else
						ship.SternRight ();
				} else {
					if (ship.mode != eShipMode.sail)
						ship.mode = eShipMode.sail;

					attackDistBias = 0;

					windBias = Vector3.Dot (Weather.windDir, trg / dist);
					if (windBias >= -ship.deadAngleCos * 0.9f || forwardWind >= -ship.deadAngleCos * 0.9f) {
						windBias = sideDiff;
					} else {
						windBias = Mathf.Sign (Vector3.Dot (Weather.windDir, transform.right));
					}
					if (windBias > 0.2f) {
						ship.SternRight ();
					} else if (windBias < -0.2f) {
						ship.SternLeft ();
					} else if (forwardDiff < 0) {
						ship.SternRight ();
					}
				}

			} else if (type == eAI.escape) {

				forwardWind = Vector3.Dot (Weather.windDir, transform.forward);

				// An escaping ship turns to fight only while close, while the wind is not far
				// ahead (forwardWind > -0.7) and while its right battery can fire.
				if (dist < attackDistance + 20 && forwardWind > -0.7f && ship.CanFire (batteryDirection.right)) {
					if (sideDiff * forwardDiff > 0)
						ship.SternLeft ();
					else
						ship.SternRight ();
				} else {
					// Above player level 3, a cargo ship caught within 70 units switches to guns
					// mode.
					if (Player.GetLevel () > 3 && dist < 70 && ship.mode == eShipMode.cargo) {
						ship.mode = eShipMode.guns;
					}

					if (forwardWind > -ship.deadAngleCos * 0.7f) {
						windBias = sideDiff;
					} else {
						windBias = Vector3.Dot (-Weather.windDir, transform.right); // escape
					}

					// Steering signs are the reverse of the attack code, so the ship turns away
					// from the target's side.
					if (windBias > 0.2f) {
						ship.SternLeft ();
					} else if (windBias < -0.2f) {
						ship.SternRight ();
					} else if (forwardDiff > 0) {
						ship.SternRight ();
					}

					// Drops are tried only when the target is almost dead astern (forwardDiff <
					// -0.98) within 70 units, at most every 2 seconds. Each try has an even chance
					// of barrel or oil, and a successful drop postpones the next by 7–15 seconds.
					if (barrelTime < Time.time && forwardDiff < -0.98f && dist < 70) {
						barrelTime = Time.time + 2;
						int pick = Random.Range (0, 2);
						if (pick < 1) {
							if (Player.upgrade.Has (eUpgrade.Mines)) {
								if (ship.manifest.hold.GetCount (eCargo.barrelTrap) > 0) {
									ship.ThrowBarrel ();
									barrelTime = Time.time + Random.Range (7f, 15f);
								}
							}
						} else {
							if (Player.upgrade.Has (eUpgrade.Oil)) {
								if (ship.manifest.hold.GetCount (eCargo.oil) > 0) {
									ship.ThrowOil ();
									barrelTime = Time.time + Random.Range (7f, 15f);
								}
							}
						}
					}
				}

			} else {
				if (type == eAI.sailAway) {
					forwardWind = Vector3.Dot (Weather.windDir, transform.forward);
					if (forwardWind > -ship.deadAngleCos * 0.7f) {
						windBias = sideDiff;
					} else {
						windBias = Vector3.Dot (-Weather.windDir, transform.right); // escape
					}

					if (windBias > 0.2f) {
						ship.SternLeft ();
					} else if (windBias < -0.2f) {
						ship.SternRight ();
					} else if (forwardDiff > 0) {
						ship.SternRight ();
					}
					// Returning here means a sailAway ship never reaches the firing code.
					return;
				}
			}
			// A battery fires only when the target is within about 45 degrees of its axis (cosine
			// 0.7), the ship reports it can fire, and CastFire sees the target first along that
			// line. At most one side battery and one end battery fire per frame.
			if (dist < 100 && !holdFire) {
			
				if (sideDiff > 0.7f) {
					if (ship.CanFire (batteryDirection.right) && CastFire (batteryDirection.right)) {
						Fire (batteryDirection.right);
					}
				} else if (sideDiff < -0.7f) {
					if (ship.CanFire (batteryDirection.left) && CastFire (batteryDirection.left)) {
						Fire (batteryDirection.left);
					}
				}
				if (forwardDiff > 0.7f) {			
					if (ship.CanFire (batteryDirection.front) && CastFire (batteryDirection.front)) {
						Fire (batteryDirection.front);
					}
				} else if (forwardDiff < -0.7f) {			
					if (ship.CanFire (batteryDirection.back) && CastFire (batteryDirection.back)) {
						Fire (batteryDirection.back);
					}
				}
			}
		}
	}

	/// <summary>
	/// Uses the same wind-aware steering as the attack approach, toward startPoint. It returns the
	/// distance so the multiplayer code can tell when the ship has arrived.
	/// </summary>
	public virtual float SailBackToStartPoint ()
	{
		Vector3 trg = startPoint.position - transform.position;
		float dist = trg.magnitude;
		float sideDiff = Vector3.Dot (trg / dist, transform.right);
		float forwardDiff = Vector3.Dot (trg / dist, transform.forward);
		float forwardWind = Vector3.Dot (Weather.windDir, transform.forward);

		if (ship.mode != eShipMode.sail)
			ship.mode = eShipMode.sail;

		float windBias = Vector3.Dot (Weather.windDir, trg / dist);
		if (windBias >= -ship.deadAngleCos * 0.9f || forwardWind >= -ship.deadAngleCos * 0.9f) {
			windBias = sideDiff;
		} else {
			windBias = Mathf.Sign (Vector3.Dot (Weather.windDir, transform.right));
		}
		if (windBias > 0.2f) {
			ship.SternRight ();
		} else if (windBias < -0.2f) {
			ship.SternLeft ();
		} else if (forwardDiff < 0) {
			ship.SternRight ();
		}

		return dist;
	}

	public virtual void Fire (batteryDirection dir)
	{
		// Player-party ships fire with Fire; all others use FireAndChange.
		if (Party.IsPlayer (ship.party)) {
			ship.Fire (dir);
		} else {
			ship.FireAndChange (dir);
		}
	}
	
	public virtual IEnumerator PlayerAIChooseAmmo ()
	{
		yield return new WaitForSeconds (Random.Range (10.0f, 22.0f));
		for (;;) {
			yield return new WaitForSeconds (5.0f);
			// Only allied AI ships switch ammo, and only while the target's party is below pirate1
			// and differs from theirs. They keep more than 10 crewballs in reserve before
			// switching.
			if (ship.party == eParty.player && !(ship == ShipControl.GetShip ()) && target && target.party < eParty.pirate1 && target.party != ship.party && target.party < eParty.pirate1) {
				// Switches every battery to crewball when either reading of the target's hull
				// condition falls below 0.3.
				if (target.HullCondition (true) < 0.3f || target.HullCondition (false) < 0.3f) {
					if (ship.manifest.hold.GetCount (eCargo.crewball) > 10) {
						
						ship.SetAmmoAll (eAmmo.Crewball);
					}
				}
			}
		}
	}

	public virtual void Main ()
	{
	}
}
