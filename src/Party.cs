/*
 * Keeps static per-party tables (player flags, radar colours and a pairwise friend mapping) and
 * turns a party into an index into the flag material and radar colour arrays. Awake must run
 * before the static accessors, because it allocates the player table and sets the instance that
 * the flag lookups read. In a multiplayer game, net-player parties are remapped to indices 16 to
 * 19, based on the local player's team.
 */
using UnityEngine;

[System.Serializable]
public class Party : MonoBehaviour
{
	public Material[] flag;
	
	/// <summary>
	/// Indexed by (int)eParty and allocated only in Awake, so SetPlayer or IsPlayer called before
	/// Awake would hit a null array.
	/// </summary>
	[System.NonSerialized] static bool[] player;

	/// <summary>
	/// Indexed by the result of PartyToFlagIndex, not by the raw party; for multiplayer, 16 (local
	/// player) is white, 17 (teammate) blue, and 18 and 19 (opponents) red.
	/// </summary>
	[System.NonSerialized] static eRadarColor[] color = new eRadarColor[22]{
		eRadarColor.white,  eRadarColor.red,
		eRadarColor.red,    eRadarColor.red,  eRadarColor.red,    eRadarColor.red,  eRadarColor.red,
		eRadarColor.red,    eRadarColor.red,  eRadarColor.red,    eRadarColor.red,  eRadarColor.red,
		eRadarColor.red,    eRadarColor.red,  eRadarColor.red,    eRadarColor.green,
		eRadarColor.white,  eRadarColor.blue, eRadarColor.red,    eRadarColor.red,
		eRadarColor.red,    eRadarColor.green};

	/// <summary>
	/// friend[i] holds the party allied with party i, and a party mapped to itself has no ally; it
	/// is static and created only when null, so pairings survive later Awake calls until
	/// ResetFriends.
	/// </summary>
	[System.NonSerialized] static eParty[] friend;
	
	// net
	[System.NonSerialized] public static int netPlayersNum = 4;
	[System.NonSerialized] public static eParty[] netAIparties = new eParty[] {
		eParty.british,
		eParty.spain,
		eParty.french,
		eParty.denmark,
		eParty.netherland
	};

	void Awake()
	{
		instance = this;
		
		// Player flags are cleared on every Awake, unlike the friend table.
		player = new bool[22];
		for (int i = 0; i < player.Length; i++)
			player[i] = false;

		if (friend == null)
		{
			friend = new eParty[22];
			ResetFriends();
		}
	} 

	public static void ResetFriends()
	{
		for (int i = 0; i < 22; i++)
			friend[i] = (eParty)i;
	}
	
	public static void SetFriend(eParty p1, eParty p2)
	{
		// Both directions are written; a previous partner of p1 or p2 keeps its own entry
		// unchanged.
		friend[(int)p1] = p2;
		friend[(int)p2] = p1;
	}

	public static eParty GetFriend(eParty p)
	{
		// Until Awake has allocated the table, every party counts as its own friend.
		return friend!=null ? friend[(int)p] : p;
	}

	[System.NonSerialized] static Party instance;

	public static eRadarColor GetRadarColor(eParty p)
	{
		return color[PartyToFlagIndex(p, 1)];
	}

	public static void SetPlayer(eParty p) 
	{
		player[(int)p] = true;
	}
	
	public static bool IsPlayer(eParty p)
	{
		return player[(int)p];
	}
	
	public static bool IsNetPlayer(eParty p)
	{
		// Net players take netPlayersNum consecutive enum values starting at netPlayer1; with the
		// default 4, that is netPlayer1 to netPlayer1+3.
		return ((int)p >= (int)eParty.netPlayer1) && ((int)p < (int)eParty.netPlayer1 + netPlayersNum);
	}

	/// <summary>
	/// Type 1 gives an index relative to the local player for colours and flags; type 2 gives one
	/// index per team.
	/// </summary>
	public static int PartyToFlagIndex(eParty p, int type)
	{
		if (MultiplayerGame.instance && IsNetPlayer(p))
		{
			MultiplayerPlayer player = MultiplayerGame.instance.FindPlayerByParty(p);
			MultiplayerPlayer localPlayer = MultiplayerGame.instance.GetLocalPlayer();
			if (player != null && localPlayer != null)
			{
				if (type == 1)
				{
					if (player == localPlayer) return 16;
					if (player.team == localPlayer.team) return 17;
					// Counts earlier same-team players in list order, so a team's opponents
					// alternate between 18 and 19; the second player of an enemy team has
					// teamIndex 1 and gets 19.
					int teamIndex = 0;
					for (int i = 0; i < MultiplayerGame.instance.GetPlayers().Count; i++)
					{
						MultiplayerPlayer other = MultiplayerGame.instance.GetPlayers()[i];
						if (other == player)
							return (teamIndex % 2 != 0) ? 19 : 18;
						if (other.team == player.team)
							teamIndex++;
					}
					return 18;
				}
				return player.team==MultiplayerTeam.TeamA ? 16 : 17;
			}
		}			

		// Outside multiplayer, or when either player lookup fails, the enum value itself is the
		// index, so both arrays need an entry for each party value.
		return (int)p;
	}
	
	public static Material GetFlagMaterial(eParty p)
	{
		return instance.flag[Party.PartyToFlagIndex(p, 1)];
	}
	
	public static Material GetFlagMaterial2(eParty p)
	{
		return instance.flag[Party.PartyToFlagIndex(p, 2)];
	}

	public static eParty GetRandomParty()
	{
		int min = (int)eParty.british, max = (int)eParty.netherland;
		// The integer Random.Range excludes max, hence +1 to include netherland.
		return (eParty)Random.Range(min,max+1);
	}

	public static bool IsPirateAlive(eParty p)
	{
		// Each of the first seven pirates counts as dead once Player.maxBaseArea reaches its
		// threshold (pirate1 already at 0); later pirates always count as alive.
		if (p > eParty.pirate7) return true;
		if (p == eParty.pirate1 && Player.maxBaseArea >= 0) return false;
		if (p == eParty.pirate2 && Player.maxBaseArea >= 1) return false;
		if (p == eParty.pirate3 && Player.maxBaseArea >= 5) return false;
		if (p == eParty.pirate4 && Player.maxBaseArea >= 10) return false;
		if (p == eParty.pirate5 && Player.maxBaseArea >= 6) return false;
		if (p == eParty.pirate6 && Player.maxBaseArea >= 9) return false;
		if (p == eParty.pirate7 && Player.maxBaseArea >= 11) return false;
		return true;
	}
	
	public static bool IsPirate(eParty p)
	{
		return p >= eParty.pirate1 && p <= eParty.pirate9;
	}

	public static eParty GetRandomPirateParty()
	{ 
		int min = (int)eParty.pirate1, max = (int)eParty.pirate9;
		int pirateParty = Random.Range(min,max+1);
		// Rerolls until a living pirate comes up; the values above pirate7 always pass.
		while (!IsPirateAlive((eParty)pirateParty))
			 pirateParty = Random.Range(min,max+1);
		return (eParty)pirateParty;
	}
	
    public static string GetName(eParty p)
    {
		// The translation key is built from the enum name, e.g. "tParty_british".
		return Trl.Get("tParty_" + p.ToString());
    }
}
