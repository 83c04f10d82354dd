/*
 * Declares a serializable Unity component whose public virtual Main method does nothing.
 */
using UnityEngine;

[System.Serializable]
public class AddSteerWheel_editor : MonoBehaviour {
	
	public virtual void Main () {
		
	}
}
