/*
 * Sets up the CodeStage.AntiCheat obscured types and prefs once per run, then starts and stops the
 * speed-hack and obscured-value detectors around multiplayer sessions. Initialize is guarded by a
 * static flag. It gives every obscured type a shared key, re-keys the player's stored values, and
 * reads a config switch that IsCheckMultiplayerCheating consults later. OnStartMultiplayer sends
 * detections to the current MultiplayerGame instance, so that instance must already exist.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

/* AntiCheat manager */
[Serializable]
public class AntiCheat : MonoBehaviour {
	/// <summary>
	/// Static, so every Initialize call after the first returns at once.
	/// </summary>
	protected static bool initialized = false;
	protected static bool multiplayerNotCheckCheatingValues = false;
	
	public static void Initialize() {
		if(initialized) return;
		initialized = true;
		// common
		ObscuredPrefs.preservePlayerPrefs = false;
		ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.None;
		
		ObscuredPrefs.ForceLockToDeviceInit();
		
		ObscuredPrefs.SetNewCryptoKey( "PREFS_CRYPTO_KEY_PLACEHOLDER" );
		// One int key serves all the numeric types; the casts below narrow it for the smaller
		// ones.
		int codec = 12345678;
		String codecSingle = "STRING_CRYPTO_KEY_PLACEHOLDER";
		
		ObscuredBool.SetNewCryptoKey( (byte)codec );
		ObscuredByte.SetNewCryptoKey( (byte)codec );
		ObscuredChar.SetNewCryptoKey( (char)codec );
		ObscuredDecimal.SetNewCryptoKey( codec );
		ObscuredDouble.SetNewCryptoKey( codec );
		ObscuredFloat.SetNewCryptoKey( codec );
		ObscuredInt.SetNewCryptoKey( codec );
		ObscuredLong.SetNewCryptoKey( codec );
		ObscuredQuaternion.SetNewCryptoKey( codec );
		ObscuredSByte.SetNewCryptoKey( (sbyte)codec );
		ObscuredShort.SetNewCryptoKey( (short)codec );
		ObscuredString.SetNewCryptoKey( codecSingle );
		ObscuredUInt.SetNewCryptoKey( (uint)codec );
		ObscuredULong.SetNewCryptoKey( (uint)codec );
		ObscuredUShort.SetNewCryptoKey( (ushort)codec );

		ObscuredVector2.SetNewCryptoKey( codec );
		ObscuredVector3.SetNewCryptoKey( codec );		
		
		// working in global context
		Player.gold.ApplyNewCryptoKey();
		// These Player values are re-keyed only after each type's key is set above.
		Player.experience.ApplyNewCryptoKey();
		Player.level.ApplyNewCryptoKey();
		Player.skillPoints.ApplyNewCryptoKey();

		// When this is true, IsCheckMultiplayerCheating returns false on every platform.
		multiplayerNotCheckCheatingValues = GameConfig.GetConfigValueAsBool( "MultiplayerNotCheckCheatingValues" );
	}
	
	public static void OnStartMultiplayer() {
		// start the speed hack detector
		SpeedHackDetector.StartDetection(((MultiplayerGame)MultiplayerGame.instance).OnSpeedHackDetected);
		// start the obscured cheating detector
		ObscuredCheatingDetector.StartDetection(((MultiplayerGame)MultiplayerGame.instance).OnObscuredHackDetected);  
	}
	
	public static void OnEndMultiplayer() {
		// stop the speed hack detector
		SpeedHackDetector.StopDetection();
		// Each detector is stopped and then disposed, so both are torn down at the end of a
		// session.
		SpeedHackDetector.Dispose();
		// stop the obscured cheating detector
		ObscuredCheatingDetector.StopDetection();
		ObscuredCheatingDetector.Dispose();		
	}
	
	/// <summary>
	/// Returns true only when the config switch leaves checks on and the platform is neither iOS
	/// nor macOS standalone.
	/// </summary>
	public static bool IsCheckMultiplayerCheating() {
		if(multiplayerNotCheckCheatingValues) return false; // no check from server side cheat detector
		else if(Platform.iOS || Platform.macOsStandalone) return false; // no check by mac device side
		else return true; // has check from server side cheat detector		
	}
}
