using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A running multiplayer match: its config, the players (one of them local), the shared seeded
/// random, the allowed sea area, and the anti-cheat and repair reports of the local player.
/// </summary>
[System.Serializable]
public class MultiplayerGame : MonoBehaviour
{
	[NonSerialized]
	public static MultiplayerGame instance;

	public MultiplayerGameConfig gameConfig = new MultiplayerGameConfig();

	public List<MultiplayerPlayer> players = new List<MultiplayerPlayer>();

	public int localPlayerIndex;

	/// <summary>
	/// The allowed area is the rectangle of this size (x and z) around its centre.
	/// </summary>
	public Vector3 allowedAreaCenter = Vector3.zero;

	public Vector3 allowedAreaSize = new Vector3(2000, 0, 2000);

	/// <summary>
	/// State of the shared random; every client starts it from the first player's initHoldRand.
	/// </summary>
	public uint holdRand = 1;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Start()
	{
		if (players.Count > 0)
			holdRand = players[0].initHoldRand;
		AntiCheat.OnStartMultiplayer();
	}

	public virtual void OnDestroy()
	{
		if (instance != this)
			return;
		AntiCheat.OnEndMultiplayer();
		instance = null;
	}

	/// <summary>
	/// The match ends when the menu loads again.
	/// </summary>
	public virtual void OnLevelWasLoaded(int level)
	{
		if (Application.loadedLevelName == LoadingLevel.levelMainMenu)
			Destroy(gameObject);
	}

	public virtual MultiplayerGameConfig GetGameConfig()
	{
		return gameConfig;
	}

	public virtual List<MultiplayerPlayer> GetPlayers()
	{
		return players;
	}

	public virtual MultiplayerPlayer GetLocalPlayer()
	{
		return localPlayerIndex >= 0 && localPlayerIndex < players.Count ? players[localPlayerIndex] : null;
	}

	public virtual MultiplayerPlayer FindPlayerByParty(eParty party)
	{
		return players.Find(p => p.party == party);
	}

	/// <summary>
	/// The match runs once every player is ready.
	/// </summary>
	public virtual bool IsGameStarted()
	{
		return players.Count > 0 && players.TrueForAll(p => p.isReady);
	}

	/// <summary>
	/// A local player who lost all ships watches the rest of the match.
	/// </summary>
	public virtual bool IsLocalPlayerObserver()
	{
		MultiplayerPlayer local = GetLocalPlayer();
		return local != null && local.lostShips;
	}

	/// <summary>
	/// The local player has asked for a revenge match that has not started yet.
	/// </summary>
	public virtual bool IsRestartingRevenge()
	{
		MultiplayerPlayer local = GetLocalPlayer();
		return local != null && local.requestingRevenge && !local.readyStartRevenge;
	}

	/// <summary>
	/// A living ship of a player from another team than the local player's, or null.
	/// </summary>
	public virtual Ship GetOtherTeamShipToFollow()
	{
		MultiplayerPlayer local = GetLocalPlayer();
		foreach (Ship ship in FindObjectsOfType(typeof(Ship)))
		{
			MultiplayerPlayer owner = FindPlayerByParty(ship.party);
			if (owner != null && local != null && owner.team != local.team && ship.IsAlive())
				return ship;
		}
		return null;
	}

	/// <summary>
	/// The shared random: the same seed gives every client the same sequence (0 to 32767).
	/// </summary>
	public virtual int Rand()
	{
		holdRand = holdRand * 214013 + 2531011;
		return (int)((holdRand >> 16) & 0x7fff);
	}

	public virtual bool IsPointOutsideAllowedArea(Vector3 point)
	{
		return IsPointOutsideAllowedArea(point, Vector3.zero);
	}

	/// <summary>
	/// The margin shrinks the area on each side.
	/// </summary>
	public virtual bool IsPointOutsideAllowedArea(Vector3 point, Vector3 margin)
	{
		return Mathf.Abs(point.x - allowedAreaCenter.x) > allowedAreaSize.x / 2 - margin.x
			|| Mathf.Abs(point.z - allowedAreaCenter.z) > allowedAreaSize.z / 2 - margin.z;
	}

	public virtual void OnSpeedHackDetected()
	{
		OnCheatingDetected("speed hack");
	}

	public virtual void OnObscuredHackDetected()
	{
		OnCheatingDetected("altered values");
	}

	/// <summary>
	/// Marks the local player as cheating unless the config or platform turns the check off.
	/// </summary>
	protected virtual void OnCheatingDetected(string what)
	{
		Debug.LogWarning("Multiplayer: cheating detected: " + what);
		MultiplayerPlayer local = GetLocalPlayer();
		if (local != null && AntiCheat.IsCheckMultiplayerCheating())
			local.isDetectedCheating = true;
	}

	// The repair reports: the ship's new use count, which the limits check.
	public virtual void OnUsedRepairKit(Ship ship)
	{
		Debug.Log("Multiplayer: " + ship.name + " used a repair kit (" + ship.usedRepairKits + ")");
	}

	public virtual void OnUsedRepairWoodCraft(Ship ship)
	{
		Debug.Log("Multiplayer: " + ship.name + " repaired the hull (" + ship.usedWoodCraft + ")");
	}

	public virtual void OnUsedRepairSailCraft(Ship ship)
	{
		Debug.Log("Multiplayer: " + ship.name + " repaired the sails (" + ship.usedSailCraft + ")");
	}
}
