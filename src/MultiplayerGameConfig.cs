/*
 * Settings of one multiplayer game as chosen locally: the ship, player name, map, hour, player
 * count, game type and LAN-only flag. Copy takes over every field from another config.
 */
using System;

[Serializable]
public class MultiplayerGameConfig
{
	public MultiplayerShipInfo localPlayerShip;

	public string localPlayerName;

	public int map;

	public int hour;

	public int playersCount;

	public eMultiGameType gameType;

	public bool onlyLANSession;

	public MultiplayerGameConfig()
	{
		localPlayerName = string.Empty;
		hour = 12;
	}

	public virtual void Copy(MultiplayerGameConfig config)
	{
		// A fresh MultiplayerShipInfo is created, so this config never shares the ship object with
		// its source; a null source ship sets ours to null.
		if (config.localPlayerShip != null)
		{
			localPlayerShip = new MultiplayerShipInfo();
			localPlayerShip.type = config.localPlayerShip.type;
			localPlayerShip.localIndex = config.localPlayerShip.localIndex;
			localPlayerShip.uid = config.localPlayerShip.uid;
			localPlayerShip.save = config.localPlayerShip.save;
		}
		else
		{
			localPlayerShip = null;
		}
		localPlayerName = config.localPlayerName;
		map = config.map;
		hour = config.hour;
		playersCount = config.playersCount;
		gameType = config.gameType;
		onlyLANSession = config.onlyLANSession;
	}
}
