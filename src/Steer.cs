using UnityEngine;
using System.Collections;

[System.Serializable]
public class Steer : MonoBehaviour {

public Ship ship;

public IEnumerator Start() 
{
	// Walk up the tree to find a top ship.
	Transform parent = this.transform;

	// The search starts at the parent, so a Ship on this object is not found; an inspector-set
	// ship skips it.
	while (parent && !ship) {
		parent = parent.parent;
		if (parent)
		ship = parent.GetComponent(typeof(Ship)) as Ship;
	}
	
	if (!parent || !ship) {
		// error - not attached to a ship!
		Destroy(this);
		yield break;
	}
	
	yield return null;
	yield return null;
	
	renderer.material = ship.hullForDestruction.material;
}

public void Update() {

	// Steer toward the 'stern' (desired direction).
	float targetSteerY = -ship.stern;
	
	// Only local Y changes; X and Z are kept.
	transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
		targetSteerY, transform.localEulerAngles.z);
		}
}
