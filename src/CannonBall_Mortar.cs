using UnityEngine;

/// <summary>
/// A mortar shell: a high arc under gravity; where it falls, on a ship or in the water, it bursts
/// and damages hull and crew of every other party's ship within its radius, less with distance.
/// The mortar sets damageMul and fireParty before Instantiate.
/// </summary>
[System.Serializable]
public class CannonBall_Mortar : MonoBehaviour
{
	public float damage = 25;
	public float speed = 60;
	public float radius = 12;
	public GameObject waterExpl;
	public GameObject expl;
	static public float damageMul = 1;
	static public eParty fireParty;

	eParty party;
	Vector3 velocity;
	bool exit;

	public virtual void Awake()
	{
		damage *= damageMul;
		party = fireParty;
		CannonBall.MakeTrigger(this);
	}

	public virtual void Start()
	{
		velocity = transform.forward * speed;
	}

	public virtual void Update()
	{
		velocity.y -= CannonBall.gravity * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;
		if (transform.position.y < 0)
			Burst(waterExpl);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		Ship_Collision sc = (Ship_Collision)other.GetComponent(typeof(Ship_Collision));
		if (sc && sc.GetShip() && sc.GetShip().party != party)
			Burst(expl);
	}

	void Burst(GameObject fx)
	{
		if (exit)
			return;
		exit = true;
		Vector3 p = transform.position;
		CannonBall_Fort.hitPos = p;
		CannonBall_Fort.hitDir = velocity.normalized;
		foreach (Ship s in ShipsManager.GetShips())
		{
			if (!s.IsAlive() || s.party == party)
				continue;
			Vector3 d = s.transform.position - p;
			d.y = 0;
			float r = radius + s.sizeV.z * 0.5f;
			if (d.magnitude >= r)
				continue;
			float f = 1 - d.magnitude / r;
			s.Hit(damage * (0.5f + 0.5f * f), hpType.hull, party);
			s.HitCrewDirect(f > 0.5f ? 2 : 1, party);
		}
		p.y = Mathf.Max(p.y, 0.3f);
		if (fx)
			Destroy(Instantiate(fx, p, Quaternion.identity), 3);
		Destroy(gameObject);
	}
}
