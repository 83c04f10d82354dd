/*
 * Debug and screenshot tooling driven from the inspector and function keys. Start publishes the
 * component as the static instance and, after half a second, fills addShip with one entry per ship
 * type from ShipData. Each frame, StepScreenshots polls hotkeys only while screenshot test mode is
 * on, stepping through preset window sizes, capturing images, cycling languages and advancing the
 * in-game hour. The static screenNum and currResolutionNum are shared by every capture and resize
 * call. SpawnShip is a coroutine that adds a ship of a listed type to the player, spawns it and
 * saves.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class TestingHelper : MonoBehaviour
{
	public int 		addGold;
	public int 		addExp;
	public int 		setTask;
	public int 		setMap;
	public int 		setBase = -2;
	public TestingShipInfo[]	addShip;

	public float		hitHull;
	public float		hitSails;
	public float		hitCrew;
	public int			hitGuns;

	public bool 	resetSavegame;

	public bool 	addShipPlan;

	public bool		addTreasureMap;
	public bool		resetTreasureMap;

	public int		fastTimeSpeed;

	public bool		removeCurrentShip;

	public static TestingHelper instance;

	private bool adding = false;

	public static int screenNum = 1;
	public static int currResolutionNum = 0;

	public virtual IEnumerator Start ()
	{
		instance = this;
		yield return new WaitForSeconds (0.5f);

		// Any addShip values set in the inspector are replaced here; entries follow ShipData's
		// index order.
		addShip = new TestingShipInfo[ShipData.GetShipsCount ()];
		for (var i = 0; i < ShipData.GetShipsCount (); i++) {
			addShip [i] = new TestingShipInfo ();
			addShip [i].typeID = ShipData.GetIDByIndex (i);
			addShip [i].name = ShipData.GetPrefab (addShip [i].typeID).name;

		}
	}

	public virtual void Update ()
	{
		StepScreenshots ();
	}

	/// <summary>
	/// adding stays true during the half-second wait; the entry's add flag is cleared once the ship
	/// is spawned.
	/// </summary>
	public virtual IEnumerator SpawnShip (int i)
	{
		adding = true;
		yield return new WaitForSeconds (0.5f);

		Manifest manifest = Player.AddShip (addShip [i].typeID);
		Player.SpawnNewShip (manifest, false);
		addShip[i].add = false;

		adding = false;

		Player.SaveAfterBoughtPaidSku();
	}

	public virtual IEnumerator TakeScreenshotAllRes ()
	{
		// Each size yields a frame and then waits for end of frame, so the capture happens after
		// the resize has been rendered; all six files share one screenNum and differ by the size
		// in their names.
		for (var resolution = 1; resolution <= 6; resolution++) {
			ChangeResolution (resolution);
			yield return null;
			yield return new WaitForEndOfFrame ();
			TakeScreenshot ();
			yield return null;
		}
	}
	public virtual void NextResolution ()
	{
		// currResolutionNum starts at 0, so the first press picks size 1; from 6 it goes to 7 and
		// wraps to 1.
		currResolutionNum ++;
		if (currResolutionNum > 6)
			currResolutionNum = 1;
		ChangeResolution (currResolutionNum);
	}
	public virtual void ChangeResolution (int resolutionNum)
	{
		var width = 0;
		var height = 0;
		currResolutionNum = resolutionNum;

		if (currResolutionNum == 1) {	//"iPhone-4"
			width = 960;
			height = 640;
		} else if (currResolutionNum == 2) {	// "iPhone 5"
			width = 1136;
			height = 640;
		} else if (currResolutionNum == 3) { // "iPhone 6"
			width = 1334;
			height = 750;
		} else if (currResolutionNum == 4) { // "iPhone 6+"
			width = 2208;
			height = 1242;
		} else if (currResolutionNum == 5) { // "iPad"
			width = 2048;
			height = 1536;
		} else if (currResolutionNum == 6) { // "iPad Pro"
			width = 2732;
			height = 2048;
		}
		// A resolutionNum outside 1..6 leaves width and height at 0. Resolutions are always set windowed.
		Screen.SetResolution (width, height, false);
	}

	public virtual void StepScreenshots ()
	{
		if (!Platform.testScreenshotsActive)
			return;

		if (Input.GetKeyDown (KeyCode.F5)) {
			NextResolution ();
		} else if (Input.GetKeyDown (KeyCode.F6)) {
			TakeScreenshot ();
		} else if (Input.GetKeyDown (KeyCode.F7)) {
			LoadNextLanguage ();
		} else if (Input.GetKeyDown (KeyCode.F8)) {
			screenNum ++;
		} else if (Input.GetKeyDown (KeyCode.F9)) {	//all res
			StartCoroutine (TakeScreenshotAllRes ());
			// The coroutine stops at its first yield before capturing, so all six captures use
			// this incremented number.
			screenNum ++;
		} else if (Input.GetKeyDown (KeyCode.F12)) {	
			// Wraps 23 back to 0.
			Player.hour = (Player.hour + 1) % 24;
		}
	}
	public virtual void TakeScreenshot ()
	{
		// Produces names such as Screenshot_960x640_<language>_3.png.
		Application.CaptureScreenshot ("Screenshot_" + Screen.width + "x" + Screen.height + "_" + Localization.GetLanguage () + "_" + screenNum + ".png");
	}
	public virtual void LoadNextLanguage ()
	{
		var localizations = GameConfig.GetLocalizationsInfo ();
		for (var i = 0; i < localizations.Length; i++) {
			var lang = localizations [i].languageCode;
			// If the current language is not in the list, no match is found and nothing changes.
			if (Localization.GetLanguage () == lang) {
				if (i + 1 < localizations.Length)
					i++;
				else
					i = 0; 

				// Reusing i is harmless because the loop breaks right after.
				Localization.SetLanguage (localizations [i].languageCode);

				//translate
				var translateUIScripts 	= Resources.FindObjectsOfTypeAll(typeof(LocalizedText));
				foreach (LocalizedText translateUI in translateUIScripts) {
					translateUI.Translate();
				}

				break;
			}
		}
	}
}
