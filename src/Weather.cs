/*
 * Keeps the global wind direction and angle in step with this object's rotation, and plays a wind
 * sound at the user's volume. Awake stores the one instance and reads the wind from the transform.
 * Start waits nine frames and then, outside base or town, runs a coroutine that sets new pending
 * turns. Update spends each pending turn at one degree per second (three in open world), rotates
 * the object and refreshes the static values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Weather : MonoBehaviour
{
	[System.NonSerialized]
	public static float windAngle;
	[System.NonSerialized]
	public static Vector3 windDir = new Vector3(1,0,0);
	[System.NonSerialized]
	public static Vector3 sunDir = new Vector3(1,0,0);
	[System.NonSerialized]
	private static Weather instance;
	private float baseVolume = 1;
	private float change = 10;

	public void Awake ()
	{
		instance = this;
		windDir = new Vector3(1,0,0);
		windAngle = 0;
		change = 2;
		baseVolume = this.audio.volume;
		windDir = windDir.normalized;
		// Get wind params from rotation
		windDir = this.transform.forward;
		windAngle = this.transform.eulerAngles.y;
	}

	IEnumerator Start ()
	{
		//wait for scene and all wakeups
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		// Only random wind outside base
		if (!Player.IsInBaseOrTown()) {
			StartCoroutine(ChangeWind());
		}
	}

	public static void SetWindDirection (Vector3 newDir) {
		// Forward ends up pointing opposite newDir; this needs Awake to have set instance.
		instance.transform.LookAt(instance.transform.position - newDir);
		windDir = instance.transform.forward;
		windAngle = instance.transform.eulerAngles.y;
	}
	

	IEnumerator ChangeWind ()
	{
		if (MultiplayerGame.instance) {
			uint holdRand = (uint)MultiplayerGame.instance.Rand();
			// This loop never ends, so the branches below only run without a multiplayer game.
			while(true) {
				yield return new WaitForSeconds(60);
				// A linear congruential step seeded from the game's Rand, so the same seed gives
				// the same turns.
				holdRand = (uint)((int)holdRand * 214013L + 2531011L);
				float rand = ((int)(holdRand>>16)&32767);
				// Bits 16 to 30 give 0 to 32767, mapped to -15 to 15 degrees; 32767 gives 15.
				change = (-0.5f + rand/32767) * 2 * 15;
			}
		}
		if (Player.openWorld) {
			yield return new WaitForSeconds(5);
			while(true) {
				Ship ship = ShipControl.GetShip();
				if (ship) {
					float shipAngle = ship.transform.eulerAngles.y;
					// Signed shortest turn: ship at 350 and wind at 10 give 340, wrapped to -20.
					change = shipAngle-windAngle;
					if (change > 180) change -= 360;
					if (change < -180) change += 360;
				}
				yield return new WaitForSeconds(20);
			}
		} else {
			while(true) {
				yield return new WaitForSeconds(60);
				// The int overload yields whole values from -15 to 14.
				change = Random.Range(-15,15);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Sound effects
		if (MUI_data.Get(eCheck.windSound)) {
			float vol = MUI_data.GetFloat(eSlider.windSound);
			if ( this.audio.volume != vol*baseVolume ) { this.audio.volume = vol*baseVolume; }
			if ( !this.audio.isPlaying ) { this.audio.Play(); }
		} else if ( this.audio.isPlaying ) {
			this.audio.Stop();
		}
		// Simulate wind change
		if (change > 0) {
			if (Player.openWorld) change -= Time.deltaTime*3;
			else change -= Time.deltaTime;
			// Clamping stops an overshoot from flipping the sign.
			if (change <= 0) change = 0;
			this.transform.Rotate(0,Time.deltaTime,0);
			// Get wind params from rotation
			windDir = this.transform.forward;
			windAngle = this.transform.eulerAngles.y;
		} else if (change < 0) {
			if (Player.openWorld) change += Time.deltaTime*3;
			else change += Time.deltaTime;
			if (change >= 0) change = 0;
			this.transform.Rotate(0,-Time.deltaTime,0);
			// Get wind params from rotation
			windDir = this.transform.forward;
			windAngle = this.transform.eulerAngles.y;
		}
	}
}
