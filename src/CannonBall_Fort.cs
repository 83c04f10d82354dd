/*
 * Drives one fired cannonball. Awake scales damage by the shared damageMul and takes its party
 * from the static fireParty, so the shooter must set fireParty before instantiating. Start
 * launches it at 100 units per second and arms the collider after one second. The ball is
 * destroyed with a splash once it drops below y=0, or on its first trigger contact; on a
 * Ship_Collision it sets the static hitPos and hitDir just before calling Hit with damage, type
 * and party.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CannonBall_Fort : MonoBehaviour {

	public hpType type;
	public float damage = 10;
	static public float damageMul = 1;
	
	public GameObject waterExpl;
	public GameObject expl;
	public GameObject sailExpl;

	private SphereCollider sphereCollider;
	private float rot;
	private eParty party;
	static public Vector3 hitPos;
	static public Vector3 hitDir;
	static public eParty fireParty;
	
	
	public virtual void  Awake (){
		damage *= damageMul;
		sphereCollider = (SphereCollider) GetComponent(typeof(SphereCollider));
		sphereCollider.enabled = false;
		party = fireParty;
	}
	
	public virtual IEnumerator  Start (){
		rigidbody.velocity = transform.forward*100;
		transform.LookAt(CameraMovement.CameraRoot);
		yield return new WaitForSeconds(1);
		sphereCollider.enabled = true;
	}
	
	public virtual void  Update (){
		if(transform.position.y<0) {
			BumWater();
		}
	}
	
	public virtual void  BumWater (){
		Vector3 pos = transform.position;
		pos.y=0.3f;
		GameObject splash = (GameObject) Instantiate(waterExpl, pos, Quaternion.identity);
		Destroy(splash, 2.9f);
		Destroy(gameObject);
	}
	
	public virtual void  Explode (){
		GameObject explosion = (GameObject) Instantiate(expl, transform.position, Quaternion.identity);
		Destroy(explosion, 3);
		Destroy(gameObject);
	}
	
	public virtual void  BumSail (){
		GameObject explosion = (GameObject) Instantiate(sailExpl, transform.position, Quaternion.identity);
		Destroy(explosion, 3);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Stops a second overlap in the same frame from dealing damage again, since Destroy only takes
	/// effect at the end of the frame.
	/// </summary>
	bool  triggered ;
	
	public virtual void  OnTriggerEnter ( Collider  other  ){
		if(triggered) return;
		triggered = true;
		Ship_Collision zone = (Ship_Collision) other.gameObject.GetComponent(typeof(Ship_Collision));
		if(zone)
		{
			hitPos = transform.position;
			hitDir = rigidbody.velocity.normalized;
			zone.Hit(damage, type, party);
			if(zone.type==hpType.sail) BumSail();
				else Explode();
		}
		else
		{
			Explode();
		}
	}//Trigger
}//Class
