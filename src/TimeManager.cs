/*
 * Manages game speed through Time.timeScale and shows it by swapping this object's renderer
 * material. The component destroys itself at once in multiplayer, and one frame after start when
 * the player is in a base or town. ChangeTime steps through normal, fast, paused and back to
 * normal; P toggles pause, and F11 toggles slow motion in screenshot mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class TimeManager : MonoBehaviour
{
	public Material normalMaterial;
	public Material fastMaterial;
	public Material slowMaterial;

	public virtual IEnumerator Start ()
	{
		if (MultiplayerGame.instance) {
			Destroy (this.gameObject);
			yield break;
		}

		Time.timeScale = 1;
		UpdateMaterial ();

		yield return null;
		if (Player.IsInBaseOrTown ()) {
			Destroy (this.gameObject);
		}
	}

	public virtual void OnEnable ()
	{
		UpdateMaterial ();
	}

	public virtual void OnDisable ()
	{
	}

	public virtual void ChangeTime ()
	{
		// From 1 the speed rises to 4.5 in the open world or 2.5 elsewhere; any speed above 1
		// pauses to 0; 0 or 0.1 resumes to 1.
		if (Time.timeScale > 1)
			Time.timeScale = 0;
		else if (Time.timeScale < 1)
			Time.timeScale = 1f;
		else if (OpenWorld.Active ())
			Time.timeScale = 4.5f;
		else
			Time.timeScale = 2.5f;
		UpdateMaterial ();
	}

	public virtual void Update ()
	{
		if (Platform.testScreenshotsActive) {
			if (Input.GetKeyDown (KeyCode.F11)) {
				if (Time.timeScale == 1)
					Time.timeScale = 0.1f;
				else
					Time.timeScale = 1;
			}
		}
		if (Input.GetKeyDown (KeyCode.P) && !MultiplayerGame.instance) {
			// From 0.1 this pauses rather than resumes. F11 skips UpdateMaterial, which in
			// screenshot mode would choose the normal material anyway.
			if (Time.timeScale != 1 && Time.timeScale != 0.1f)
				Time.timeScale = 1;
			else
				Time.timeScale = 0;

			UpdateMaterial ();
		}
	}

	public virtual void UpdateMaterial ()
	{
		// Screenshot mode always shows the normal material; a paused scale of 0 counts as slow.
		if (Platform.testScreenshotsActive) {
			GetComponent<Renderer> ().material = normalMaterial;
		} else if (Time.timeScale < 1) {
			GetComponent<Renderer> ().material = slowMaterial;
		} else if (Time.timeScale > 1) {
			GetComponent<Renderer> ().material = fastMaterial;
		} else {
			GetComponent<Renderer> ().material = normalMaterial;
		}
	}
}
