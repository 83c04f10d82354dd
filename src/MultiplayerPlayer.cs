/*
 * Per-player multiplayer state: network number, name, team and party, selected ships, readiness,
 * random values, last position packet numbers, loss, defeat and victory flags, controlled ship ID,
 * cheating detection and revenge flags.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MultiplayerPlayer
{
	public int networkNum;

	public string name;

	public MultiplayerTeam team;

	public eParty party;

	public List<MultiplayerShipInfo> selectedShips;

	public bool isReady;

	public uint initHoldRand;

	public uint holdRand;

	public int startingLevel;

	public int lastPlayerPositionPacketNum;

	public int lastAIPositionPacketNum;

	public bool lostShips;

	public bool defeat;

	public bool victory;

	public int controlledShipMultiplayerID;

	public bool isDetectedCheating;

	public bool requestingRevenge;

	public bool readyStartRevenge;

	public MultiplayerPlayer()
	{
		party = eParty.netPlayer1;
		selectedShips = new List<MultiplayerShipInfo>();
		controlledShipMultiplayerID = -1;
	}
}
