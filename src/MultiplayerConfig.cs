/*
 * Holds static multiplayer tuning values and sets up HomeNet's NetConfig. SetupHomeNetConfig picks
 * one entry of the MultiplayerServer config value at random. If that entry has four ';'-separated
 * parts, it sets the master reply, secondary reply and session endpoints, plus the chat host and
 * its rooms.
 */
using System;
using HomeNet;
using UnityEngine;

[Serializable]
public class MultiplayerConfig : MonoBehaviour
{
	[NonSerialized]
	public static float positionPacketSendFrequency = 0.3f;

	[NonSerialized]
	public static float sendGamePacketsRatio = 0.1f;

	[NonSerialized]
	public static float sendReceivedDamageRatio = 1f;

	[NonSerialized]
	public static int getMaxSessionsFromMaster = 3;

	[NonSerialized]
	public static int maxMap = 6;

	[NonSerialized]
	public static int defaultMap;

	[NonSerialized]
	public static int minMap;

	[NonSerialized]
	public static int[] playersCount = new int[2] { 2, 4 };

	[NonSerialized]
	public static int defaultPlayersCount = 2;

	[NonSerialized]
	public static eMultiGameType[] gameTypes = new eMultiGameType[2]
	{
		eMultiGameType.eMultiGameTypePvP,
		eMultiGameType.eMultiGameTypePvE
	};

	[NonSerialized]
	public static eMultiGameType defaultGameType = eMultiGameType.eMultiGameTypePvP;

	[NonSerialized]
	public static int[] aiEnemiesPvECount = new int[2] { 4, 6 };

	[NonSerialized]
	public static int maxUsedRepairWoodCraft = 10;

	[NonSerialized]
	public static int maxUsedRepairSailCraft = 10;

	[NonSerialized]
	public static int maxUsedRepairKits;

	[NonSerialized]
	public static float delayedVictoryTime = 3f;

	[NonSerialized]
	public static int shipsTierAllowedDifference;

	[NonSerialized]
	public static float outsideAllowedAreaMaxTimeSec = 120f;

	[NonSerialized]
	public static string allowedCharactersInNames = " !@#$%^&*|()_-=[]{}<>,.\"'?`~/\\";

	[NonSerialized]
	public static int minNameLength = 4;

	[NonSerialized]
	public static int maxNameLength = 15;

	[NonSerialized]
	public static bool addDebugAmmo = false;

	[NonSerialized]
	public static int useTestMap = -1;

	public static bool IsPlayersInOneTeamGameType(eMultiGameType gameType)
	{
		// Only PvE puts all players on one team.
		return gameType == eMultiGameType.eMultiGameTypePvE;
	}

	public static void StartupIninitialize()
	{
	}

	public static void SetupHomeNetConfig()
	{
		NetConfig.debugLevel = DebugLevel.NONE;
		NetConfig.debugInternalLog = true;
		NetConfig.outputToDefaultLog = true;
		NetConfig.gameID = "Pirates";
		// The protocol version is taken from the short form of the application version.
		NetConfig.gameProtocolVersion = GameConfig.GetVersionNumberShort(GameConfig.GetApplicationVersion());
		string[] configValues = GameConfig.GetConfigValues("MultiplayerServer");
		if (configValues.Length > 0)
		{
			// One configured server entry is chosen at random. If none is configured, or the
			// chosen entry does not split into four parts, the endpoints below keep their current
			// values.
			configValues = configValues[UnityEngine.Random.Range(0, configValues.Length)].Split(";"[0]);
		}
		if (configValues.Length == 4)
		{
			NetAddress.GetIPPortFromString(configValues[0], ref NetConfig.masterIPReplyHost, ref NetConfig.masterIPReplyPort);
			NetAddress.GetIPPortFromString(configValues[1], ref NetConfig.masterIPReplySecondHost, ref NetConfig.masterIPReplySecondPort);
			NetAddress.GetIPPortFromString(configValues[2], ref NetConfig.masterSessionsHost, ref NetConfig.masterSessionsPort);
			// The fourth part has the form host:port,name,port,name and is used only if it
			// contains exactly one ':'. E.g. "chat:5000,Lobby,5001,Trade" gives ports 5000 and
			// 5001 with names Lobby and Trade.
			string[] chatHostAndRooms = configValues[3].Split(":"[0]);
			if (chatHostAndRooms.Length == 2)
			{
				NetConfig.chatHost = chatHostAndRooms[0];
				string[] rooms = chatHostAndRooms[1].Split(","[0]);
				// The arrays hold rooms.Length / 2 pairs. A trailing unpaired item is ignored, and
				// a port that fails to parse is stored as 0.
				NetConfig.chatRoomPorts = new int[rooms.Length / 2];
				NetConfig.chatRoomNames = new string[rooms.Length / 2];
				for (int i = 0; i + 1 < rooms.Length; i += 2)
				{
					int.TryParse(rooms[i], out NetConfig.chatRoomPorts[i / 2]);
					NetConfig.chatRoomNames[i / 2] = rooms[i + 1];
				}
			}
		}
		// The LAN discovery timeout is set whatever the server config contained.
		NetConfig.defaultLanDiscoveryTimeoutMs = 5000;
	}

	public virtual void Main()
	{
	}
}
