/*
 * Ship-mounted mortar that finds its parent Ship, sets reload delay and damage from ship and
 * player upgrades, and then registers with the ship or destroys itself. It fires cannon balls from
 * a prefab shared by all mortars. Fire enforces a cooldown and spreads shots using the static
 * fired counter, which all mortars share. NetFire forces a shot by clearing the cooldown.
 */
using System;
using UnityEngine;

[Serializable]
public class Mortar : MonoBehaviour
{
	public Transform pos;

	public GameObject shoot;

	[NonSerialized]
	public static GameObject ammoPrefab;

	private Ship ship;

	private float shootDelay = 2f;

	private float damageMul = 1f;

	[NonSerialized]
	public static int fired;

	private float time;

	public virtual void Awake()
	{
		pos.gameObject.SetActive(false);
		// The prefab is static: it is loaded once and shared by every mortar until Unload clears
		// it, after which HasAmmo is false.
		if (!ammoPrefab)
		{
			ammoPrefab = (GameObject)Resources.Load("Ball_Mortar");
		}
	}

	public virtual void Start()
	{
		// The nearest ancestor that has a Ship component is used.
		for (Transform parent = base.transform.parent; parent != null; parent = parent.parent)
		{
			ship = (Ship)parent.gameObject.GetComponent(typeof(Ship));
			if (ship)
			{
				break;
			}
		}
		// Upgrade mortar2 sets the base values; the player bonuses below then scale them, e.g. 1.5 *
		// 1.2 = 1.8 damage.
		if (ship && ship.manifest.upgrade.Has(eUpgrade.mortar2))
		{
			shootDelay = 1.5f;
			damageMul = 1.5f;
		}
		if (ship.party == eParty.player)
		{
			if (Player.upgrade.Has(eUpg.mortarDamage))
			{
				damageMul *= 1.2f;
			}
			else if (Player.upgrade.Has(eUpg.mortarReload))
			{
				shootDelay *= 0.8f;
			}
		}
		// A mortar survives only on ships with upgrade mortar; otherwise it removes itself.
		if (ship && ship.manifest.upgrade.Has(eUpgrade.mortar))
		{
			ship.RegisterMortar(this);
		}
		else if (ship)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void Load()
	{
	}

	public virtual void Unload()
	{
		ammoPrefab = null;
	}

	public virtual bool HasAmmo()
	{
		return ammoPrefab != null;
	}

	public virtual bool Fire()
	{
		if (time <= Time.time)
		{
			time = Time.time + shootDelay;
			float sqrMagnitude = (CameraMovement.CameraRoot.position - base.transform.position).sqrMagnitude;
			// These shared statics are set just before Instantiate, so the new ball is created
			// while they hold this mortar's damage and party.
			CannonBall_Mortar.damageMul = damageMul;
			CannonBall_Mortar.fireParty = ship.party;
			GameObject ball = (GameObject)UnityEngine.Object.Instantiate(ammoPrefab, pos.position, Quaternion.identity);
			// The yaw offset runs from -2 to +2 degrees using fired % 5, and the pitch is -66, -64
			// or -62 using fired % 3. E.g. fired = 7 gives a +0 yaw offset and -64 pitch.
			float yaw = ship.transform.eulerAngles.y + ship.GetMortarAngle() - 2 + fired % 5;
			Vector3 eulerAngles = ball.transform.eulerAngles;
			eulerAngles.y = yaw;
			ball.transform.eulerAngles = eulerAngles;
			int pitch = -66 + fired % 3 * 2;
			Vector3 localEulerAngles = ball.transform.localEulerAngles;
			localEulerAngles.x = pitch;
			ball.transform.localEulerAngles = localEulerAngles;
			fired++;
			GameObject effect = (GameObject)UnityEngine.Object.Instantiate(shoot, pos.position, pos.rotation);
			effect.transform.parent = base.transform;
			// The shot effect follows the mortar and is removed after 11 seconds.
			UnityEngine.Object.Destroy(effect, 11f);
			return true;
		}
		return false;
	}

	public virtual void NetFire()
	{
		// Zeroing time makes the cooldown check pass, so a networked shot is never skipped; Fire
		// then restarts the cooldown from now.
		time = 0;
		Fire();
	}

	public virtual void DestroyNow()
	{
		// Deactivating first hides the object at once, because Destroy only completes at the end
		// of the frame.
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public virtual void Main()
	{
	}
}
