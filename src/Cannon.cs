/*
 * Handles a single cannon: it holds at most one loaded ammo prefab, fires it after a set delay
 * with a muzzle effect chosen by quality and camera distance, and when destroyed either is removed
 * or flies off and sinks. The exist flag links these steps: DestroyNow and FlyAway clear it, and a
 * Fire coroutine still waiting out its delay then stops without spawning anything.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Cannon : MonoBehaviour
{
	public GameObject destroyed;
	
	public Transform pos;
	
	public GameObject shoot;
	
	public GameObject shootDistant;
	
	public GameObject shootLow;
	
	public GameObject shootLow2;
	
	public float addAngle;
	
	public bool lowResShoot;
	
	/// <summary>
	/// Fire clears this and HasAmmo tests it.
	/// </summary>
	private GameObject ammoPrefab;
	
	private float myZ;
	
	private float damageMul = 1f;
	
	private float delay;
	
	/// <summary>
	/// Flips on every shot from any cannon, alternating between the two low-resolution effects.
	/// </summary>
	[NonSerialized]
	public static bool even;
	
	/// <summary>
	/// Cleared by DestroyNow and FlyAway so that a pending Fire stops.
	/// </summary>
	private bool exist = true;
	
	[NonSerialized]
	private static GameObject cannonExpl;
	
	[NonSerialized]
	private static GameObject waterExpl;
	
	public virtual void Awake()
	{
		pos.gameObject.SetActive(false);
		if (!shoot || !shootLow || !shootDistant)
		{
			Debug.LogError("Cannon has no shoot particle " + gameObject.name);
		}
		// In a base or town, a cannon with a destroyed prefab shows the damaged mesh; a temporary
		// copy is made only to read that mesh and is then destroyed.
		if (destroyed && Player.IsInBaseOrTown())
		{
			GameObject copy = (GameObject)Object.Instantiate(destroyed, transform.position, transform.rotation);
			Mesh mesh = ((MeshFilter)copy.renderer.GetComponent(typeof(MeshFilter))).mesh;
			((MeshFilter)renderer.GetComponent(typeof(MeshFilter))).mesh = mesh;
			Object.Destroy(copy);
		}
	}
	
	public virtual void SetDelay(float a)
	{
		delay = a;
	}
	
	public virtual void SetDamgeMul(float a)
	{
		damageMul = a;
	}
	
	public virtual void Start()
	{
		myZ = transform.localPosition.z;
	}
	
	public virtual void LoadAmmo(GameObject ball)
	{
		ammoPrefab = ball;
	}
	
	public virtual void Unload()
	{
		ammoPrefab = null;
	}
	
	public virtual bool HasAmmo()
	{
		return ammoPrefab != null;
	}
	
	public virtual IEnumerator Fire(float angle, bool ammoDouble, eParty party)
	{
		// Does nothing when unloaded. The ammo is taken before the delay, so a second call during
		// the wait finds the cannon empty.
		if (!ammoPrefab)
		{
			yield break;
		}
		GameObject ball = ammoPrefab;
		ammoPrefab = null;
		yield return new WaitForSeconds(delay);
		if (!exist)
		{
			yield break;
		}
		even = !even;
		GameObject prefab;
		if (lowResShoot)
		{
			if (even)
			{
				prefab = shootLow;
			}
			else
			{
				prefab = shootLow2;
			}
		}
		else
		{
			// 40000 is 200 squared: beyond 200 units from the camera the distant effect is used.
			float dist = (CameraMovement.CameraRoot.position - transform.position).sqrMagnitude;
			if (!(dist <= 40000))
			{
				prefab = shootDistant;
			}
			else
			{
				prefab = shoot;
			}
		}
		// Double ammo spawns two balls and replaces the angle with -1.
		int balls = 1;
		if (ammoDouble)
		{
			balls = 2;
			angle = -1;
		}
		// The damage multiplier and party are set on CannonBall statics just before the balls are
		// created.
		CannonBall.damageMul = damageMul;
		CannonBall.fireParty = party;
		int j = 0;
		while (j < balls)
		{
			ball = (GameObject)Object.Instantiate(ball, pos.position + transform.forward * 5, transform.parent.rotation);
			// Pitch is the negated angle plus up to half a degree of jitter plus the muzzle's
			// world height; yaw then adds addAngle.
			float pitch = -angle + Random.Range(-0.5f, 0.5f) + transform.position.y;
			Vector3 pitched = ball.transform.localEulerAngles;
			pitched.x = pitch;
			ball.transform.localEulerAngles = pitched;
			float yaw = ball.transform.localEulerAngles.y + addAngle;
			Vector3 turned = ball.transform.localEulerAngles;
			turned.y = yaw;
			ball.transform.localEulerAngles = turned;
			j++;
		}
		// The muzzle effect takes the last ball's rotation, stays attached to the cannon while the
		// cannon is active, and is removed after 11 seconds.
		GameObject effect = (GameObject)Object.Instantiate(prefab, pos.position, ball.transform.rotation);
		if (gameObject.activeInHierarchy)
		{
			effect.transform.parent = transform;
		}
		Object.Destroy(effect, 11);
	}
	
	public virtual void DestroyNow()
	{
		exist = false;
		gameObject.SetActive(false);
		Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// Returns a debris copy placed under the same parent with the same scale, or null when no
	/// destroyed prefab is set.
	/// </summary>
	public virtual GameObject MakeDestroyed()
	{
		GameObject result;
		if (destroyed)
		{
			GameObject debris = (GameObject)Object.Instantiate(destroyed, transform.position, transform.rotation);
			debris.transform.parent = transform.parent;
			debris.transform.localScale = transform.localScale;
			result = debris;
		}
		else
		{
			result = null;
		}
		return result;
	}
	
	/// <summary>
	/// Without a destroyed prefab the cannon detaches, grows by a factor of 1.2 and is thrown
	/// upward. Integer Random.Range excludes its maximum, so spin is 100 to 199 degrees per second
	/// per axis, and velocity has y from 15 to 19 and x and z from -10 to 9. Gravity of 15 units
	/// per second squared pulls it down until y reaches 0; it then snaps to 0.3, leaves a 3-second
	/// splash and is destroyed.
	/// </summary>
	public virtual IEnumerator FlyAway()
	{
		exist = false;
		renderer.enabled = true;
		if (!cannonExpl)
		{
			cannonExpl = (GameObject)Resources.Load("ExplCannon");
		}
		if (!waterExpl)
		{
			waterExpl = (GameObject)Resources.Load("ExplWater");
		}
		Object.Destroy((GameObject)Object.Instantiate(cannonExpl, transform.position + Vector3.up, transform.rotation), 5);
		// With a destroyed prefab the cannon is simply removed after the explosion.
		if (destroyed)
		{
			gameObject.SetActive(false);
			Object.Destroy(gameObject);
			yield break;
		}
		transform.parent = null;
		transform.localScale = transform.localScale * 1.2f;
		Vector3 rot = new Vector3(Random.Range(100, 200), Random.Range(100, 200), Random.Range(100, 200));
		Vector3 speed = new Vector3(Random.Range(-10, 10), Random.Range(15, 20), Random.Range(-10, 10));
		while (transform.position.y > 0)
		{
			transform.position = transform.position + speed * Time.deltaTime;
			transform.Rotate(rot * Time.deltaTime);
			speed.y -= 15 * Time.deltaTime;
			yield return null;
		}
		Vector3 position = transform.position;
		position.y = 0.3f;
		transform.position = position;
		Object.Destroy((GameObject)Object.Instantiate(waterExpl, transform.position, Quaternion.identity), 3);
		Object.Destroy(gameObject);
		yield break;
	}
}
