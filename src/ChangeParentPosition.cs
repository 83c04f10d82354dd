/*
 * Moves the parent transform to this object's position at Start, then destroys this object, so it
 * acts as a one-shot placement marker.
 */
using UnityEngine;

[System.Serializable]
public class ChangeParentPosition : MonoBehaviour {

	public virtual void Start() {
		this.transform.parent.position = this.transform.position;
		Destroy(this.gameObject);
	}
}
