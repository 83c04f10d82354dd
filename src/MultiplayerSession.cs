using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using HomeNet;
using UnityEngine;

/// <summary>
/// The multiplayer session before and around a match: sets up the network config and talks to the
/// chat room of the config's chat server. The received history is passed on to the open chat
/// keyboards.
/// </summary>
[System.Serializable]
public class MultiplayerSession : MonoBehaviour
{
	[NonSerialized]
	public static MultiplayerSession instance;

	public MultiplayerGameConfig gameConfig = new MultiplayerGameConfig();

	/// <summary>
	/// Index into NetConfig.chatRoomPorts/chatRoomNames.
	/// </summary>
	public int chatRoom;

	protected ChatClient chat;

	protected List<string> chatLines = new List<string>();

	[NonSerialized]
	private static Regex badWords;

	public virtual void Awake()
	{
		instance = this;
		MultiplayerConfig.SetupHomeNetConfig();
	}

	public virtual void Start()
	{
		ConnectChat();
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
		if (chat != null)
			chat.Close();
	}

	public virtual void ConnectChat()
	{
		if (NetConfig.chatRoomPorts == null || chatRoom >= NetConfig.chatRoomPorts.Length)
			return;
		chat = ChatClient.Connect(NetConfig.chatHost, NetConfig.chatRoomPorts[chatRoom]);
		if (chat == null)
			Debug.LogWarning("MultiplayerSession: no chat server at " + NetConfig.chatHost + ":" + NetConfig.chatRoomPorts[chatRoom]);
		else
			ReceiveChat();
	}

	public virtual void Update()
	{
		ReceiveChat();
	}

	/// <summary>
	/// Takes the room's history when it changed and lets every open chat keyboard show it.
	/// </summary>
	public virtual void ReceiveChat()
	{
		if (chat == null || !chat.ReceiveHistory(chatLines))
			return;
		foreach (ChatScreenKeyboard k in FindObjectsOfType(typeof(ChatScreenKeyboard)))
			k.OnReceivedMultiplayerChat();
	}

	public virtual void SendChat(string text)
	{
		if (chat == null || !chat.Connected)
			return;
		chat.Post(gameConfig.localPlayerName, text);
		ReceiveChat();
	}

	/// <summary>
	/// The start button: a match kept across the load of the sea scene, with this session's config and
	/// the local player (the first net player), ready, whose sailing ship is its selected ship.
	/// </summary>
	public virtual void StartGame()
	{
		GameObject go = new GameObject("MultiplayerGame");
		DontDestroyOnLoad(go);
		MultiplayerGame game = go.AddComponent<MultiplayerGame>();
		game.gameConfig.Copy(gameConfig);
		MultiplayerPlayer local = new MultiplayerPlayer();
		local.name = gameConfig.localPlayerName;
		local.isReady = true;
		local.initHoldRand = (uint)UnityEngine.Random.Range(1, int.MaxValue);
		MultiplayerShipInfo ship = new MultiplayerShipInfo();
		ship.save = Array.Find(Player.manifest, m => m.IsShip() && m.activeShip).GetSaveString();
		local.selectedShips.Add(ship);
		game.players.Add(local);
		Application.LoadLevel("sea");
	}

	/// <summary>
	/// The chat history, newest line last.
	/// </summary>
	public virtual List<string> GetChatLines()
	{
		return chatLines;
	}

	/// <summary>
	/// Masks each whole word of the Multiplayer/BadWords list (one word a line, any case) with
	/// asterisks of the same length.
	/// </summary>
	public static string FilterBadWordChat(string text)
	{
		if (badWords == null)
		{
			List<string> words = new List<string>();
			TextAsset list = Resources.Load("Multiplayer/BadWords") as TextAsset;
			if (list)
			{
				foreach (string w in list.text.Split('\n'))
				{
					if (w.Trim().Length > 0)
						words.Add(Regex.Escape(w.Trim()));
				}
			}
			badWords = new Regex(words.Count > 0 ? @"\b(?:" + string.Join("|", words.ToArray()) + @")\b" : @"(?!)", RegexOptions.IgnoreCase);
		}
		return badWords.Replace(text, m => new string('*', m.Length));
	}
}
