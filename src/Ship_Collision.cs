/*
 * Hides this collider part and tags it by type, then finds the owning Ship up the parent chain. If
 * no Ship is found, it removes itself. Hit passes damage on to that Ship.
 */
using UnityEngine;

[System.Serializable]
public class Ship_Collision : MonoBehaviour
{
	public hpType type;
	
	Ship ship;
	
	public virtual void Start()
	{
		renderer.enabled = false;

		if (type == hpType.hull)
			gameObject.tag = "ColHull";

		if (type == hpType.bow)
			gameObject.tag = "ColBow";
		
		Transform t = transform;
		
		while(t && !ship)
		{
			t = t.parent;
			
			if (t)
				ship = t.GetComponent(typeof(Ship)) as Ship;
		}
		
		if (!t || !ship)
			Destroy(this);
	}
	
	public virtual Ship GetShip() {return ship;}
	
	public virtual void Hit(float damage, hpType hitType, eParty byParty)
	{
		// Sail hits reach only sail parts, and other hits reach only other parts. A non-sail hit
		// on a sail part passes 10% as sail damage, and a sail hit on another part is dropped.
		if (hitType == hpType.sail &&  type == hpType.sail)
			ship.Hit(damage, hitType, byParty);
		else if (hitType != hpType.sail && type != hpType.sail)
			ship.Hit(damage, hitType, byParty);
		else if (hitType != hpType.sail &&type == hpType.sail) //a bit less for ease
			ship.Hit(damage * 0.1f, hpType.sail, byParty);
	}
	
	
	public virtual void Main() {}
}
