/*
 * On Awake, caps the frame rate at 30 and keeps the screen from sleeping.
 */
using UnityEngine;

[System.Serializable]
public class ApplicationSetup : MonoBehaviour {
	public virtual void Awake() {
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = -1;
	}
}
