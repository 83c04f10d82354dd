using UnityEngine;

/// <summary>
/// Pointer input of this frame for the UI and camera: a mouse or one-finger drag, a two-finger
/// pinch zoom. One instance in the scene updates the shared values.
/// </summary>
[System.Serializable]
public class MUI_Input : MonoBehaviour
{
	public static bool drag;
	public static Vector2 vDrag;
	public static bool zoom;
	// Positive when the fingers spread (zoom in).
	public static float zoomVal;
	
	// Pixels a press must move before it counts as a drag.
	public float dragThreshold = 5;
	Vector2 pressPos;
	Vector2 lastPos;
	bool pressed;
	float lastPinch = -1;
	
	public virtual void Update ()
	{
		drag = false;
		vDrag = Vector2.zero;
		zoom = false;
		zoomVal = 0;
		
		if (Input.touchCount >= 2) {
			pressed = false;
			float d = (Input.GetTouch (0).position - Input.GetTouch (1).position).magnitude;
			if (lastPinch >= 0) {
				zoom = true;
				zoomVal = (d - lastPinch) / Screen.height * 10;
			}
			lastPinch = d;
			return;
		}
		lastPinch = -1;
		
		bool down = Input.touchCount == 1 || Input.GetMouseButton (0);
		Vector2 pos = Input.touchCount == 1 ? Input.GetTouch (0).position : (Vector2)Input.mousePosition;
		if (!down) {
			pressed = false;
			return;
		}
		if (!pressed) {
			pressed = true;
			pressPos = lastPos = pos;
			return;
		}
		if ((pos - pressPos).magnitude >= dragThreshold) {
			drag = true;
			vDrag = pos - lastPos;
		}
		lastPos = pos;
	}
}
