using UnityEngine;

/// <summary>
/// A cannon's shot: flies from its spawn rotation under gravity and hits the first Ship_Collision
/// of another party with the damage of its ammo (ball: hull, chain: sails, crew: crew, explosive:
/// hull and sails). The spawner sets damageMul and fireParty before Instantiate.
/// </summary>
[System.Serializable]
public class CannonBall : MonoBehaviour
{
	public eCargo ammo = eCargo.ball;
	public GameObject waterExpl;
	public GameObject expl;
	public GameObject sailExpl;
	static public float damageMul = 1;
	static public eParty fireParty;
	public const float gravity = 15;
	// Per ammo type (ball, chain, crew, explosive): launch speed, damage, crew killed per hit.
	// With CannonBattery's angles they reach about 120, 130, 50 and 70.
	static float[] speeds = { 100, 64, 120, 123 };
	static float[] damages = { 10, 10, 2, 15 };
	static float[] crewKill = { 0.5f, 0, 2, 1 };

	float damage;
	eParty party;
	Vector3 velocity;
	bool exit;

	public virtual void Awake()
	{
		damage = damages[(int)ammo] * damageMul;
		party = fireParty;
		MakeTrigger(this);
	}

	// A shot moves itself: a sphere trigger finds what it hits; a rigidbody only carries the trigger.
	public static void MakeTrigger(Component shot)
	{
		SphereCollider sc = (SphereCollider)shot.GetComponent(typeof(SphereCollider));
		if (!sc)
			sc = (SphereCollider)shot.gameObject.AddComponent(typeof(SphereCollider));
		sc.isTrigger = true;
		if (shot.rigidbody)
			shot.rigidbody.isKinematic = true;
	}

	// The cannon turns the ball after Instantiate, so the flight starts here.
	public virtual void Start()
	{
		velocity = transform.forward * speeds[(int)ammo];
	}

	public virtual void Update()
	{
		velocity.y -= gravity * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;
		if (transform.position.y < 0)
		{
			Vector3 p = transform.position;
			p.y = 0.3f;
			Effect(waterExpl, p);
		}
	}

	void Effect(GameObject fx, Vector3 p)
	{
		exit = true;
		if (fx)
			Destroy(Instantiate(fx, p, Quaternion.identity), 3);
		Destroy(gameObject);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (exit)
			return;
		Ship_Collision sc = (Ship_Collision)other.GetComponent(typeof(Ship_Collision));
		if (!sc)
		{
			// Other shots pass; land stops it.
			if (!other.GetComponent(typeof(CannonBall)) && !other.GetComponent(typeof(CannonBall_Mortar)))
				Effect(expl, transform.position);
			return;
		}
		Ship ship = sc.GetShip();
		// Its own side's ships (the firing one among them) are passed.
		if (!ship || ship.party == party)
			return;
		CannonBall_Fort.hitPos = transform.position;
		CannonBall_Fort.hitDir = velocity.normalized;
		sc.Hit(damage, ammo == eCargo.chainball ? hpType.sail : hpType.hull, party);
		if (ammo == eCargo.explball)
			ship.Hit(damage * 0.3f, hpType.sail, party);
		float c = crewKill[(int)ammo];
		int n = (int)c + (Random.value < c - (int)c ? 1 : 0);
		if (sc.type != hpType.sail && n > 0)
			ship.HitCrewDirect(n, party);
		Effect(sc.type == hpType.sail ? sailExpl : expl, transform.position);
	}
}
