using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.Detectors;
using HomeNet;
using UnityEngine;
using Xunit;

// Connection settings, chat, anti-cheat in a match.
public class MultiplayerTests
{
	// The multiplayer window of the menu, opened: its session sets up NetConfig and joins the chat room.
	static void OpenMultiplayer()
	{
		TestGame.New(Scenes.Menu);
		TestGame.Steps("MultiplayerSession.ReceiveChat");
		Assert.NotNull(MultiplayerSession.instance);
	}

	[Fact]
	public void SessionSetsUpNetConfigFromTheConfigsServerEntry()
	{
		NetConfig.masterIPReplySecondHost = null;
		NetConfig.masterIPReplySecondPort = 0;
		OpenMultiplayer();
		Assert.Equal(new object[] { "127.0.0.1", 27001, "127.0.0.1", 27002, "127.0.0.1", 27003, "127.0.0.1" },
			new object[] { NetConfig.masterIPReplyHost, NetConfig.masterIPReplyPort, NetConfig.masterIPReplySecondHost, NetConfig.masterIPReplySecondPort,
				NetConfig.masterSessionsHost, NetConfig.masterSessionsPort, NetConfig.chatHost });
		Assert.Equal(new[] { 27010, 27011 }, NetConfig.chatRoomPorts);
		Assert.Equal(new[] { "English", "Deutsch" }, NetConfig.chatRoomNames);
		Assert.Equal("Pirates", NetConfig.gameID);
		Assert.Equal(120, NetConfig.gameProtocolVersion);

		// A room without its name is dropped; an entry of other than four fields changes no address.
		List<string[]> values = (List<string[]>)typeof(GameConfig).GetField("values", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		string[] entry = values.First(v => v[0] == "MultiplayerServer");
		string keep = entry[1];
		try
		{
			entry[1] = "localhost:28001;localhost:28002;localhost:28003;localhost:28010,English,28011";
			MultiplayerConfig.SetupHomeNetConfig();
			Assert.Equal("localhost", NetConfig.masterIPReplyHost);
			Assert.Equal(28001, NetConfig.masterIPReplyPort);
			Assert.Equal(28003, NetConfig.masterSessionsPort);
			Assert.Equal(new[] { 28010 }, NetConfig.chatRoomPorts);
			entry[1] = "localhost:29001;localhost:29002";
			MultiplayerConfig.SetupHomeNetConfig();
			Assert.Equal(28001, NetConfig.masterIPReplyPort);
		}
		finally { entry[1] = keep; MultiplayerConfig.SetupHomeNetConfig(); }

		// The game config's copy takes its own copy of the local player's ship.
		MultiplayerGameConfig a = new MultiplayerGameConfig { localPlayerName = "Anne", map = 3, hour = 20, playersCount = 4, gameType = eMultiGameType.eMultiGameTypePvE };
		a.localPlayerShip = new MultiplayerShipInfo { type = eShipType.brig, localIndex = 1, uid = 7, save = "s" };
		MultiplayerGameConfig b = new MultiplayerGameConfig();
		b.Copy(a);
		a.localPlayerShip.uid = 8;
		Assert.Equal(new object[] { "Anne", 3, 20, 4, eMultiGameType.eMultiGameTypePvE, eShipType.brig, 1, 7, "s" },
			new object[] { b.localPlayerName, b.map, b.hour, b.playersCount, b.gameType, b.localPlayerShip.type, b.localPlayerShip.localIndex, b.localPlayerShip.uid, b.localPlayerShip.save });
	}

	static string[] ChatLines()
	{
		return TestGame.Get<ChatScreenKeyboard>().chatLines.Select(t => t.text).ToArray();
	}

	[Fact]
	public void ChatSendsFilteredTextAndShowsTheRoomsHistoryNewestLast()
	{
		// A fresh room on the config's first chat port, as the chat server would be.
		MultiplayerConfig.SetupHomeNetConfig();
		ChatServer room = ChatServer.Start(NetConfig.chatHost, NetConfig.chatRoomPorts[0], 50);
		try
		{
			OpenMultiplayer();
			TestGame.Steps("ChatScreenKeyboard.OnKey=ahoy you shit", "ChatScreenKeyboard.OnEnter");
			Assert.Equal(new[] { "ahoy you ****" }, room.GetHistory());
			Assert.Equal("ahoy you ****", ChatLines()[0]);
			Assert.Equal("", TestGame.Get<ChatScreenKeyboard>().inputText.text);
			// Empty input sends nothing.
			TestGame.Steps("ChatScreenKeyboard.OnEnter");
			Assert.Single(room.GetHistory());

			// Other players' lines arrive; a message wider than a line goes on indented; the oldest lines leave the 6 shown.
			ChatClient other = ChatClient.Connect(NetConfig.chatHost, NetConfig.chatRoomPorts[0]);
			foreach (string s in new[] { "one", "two", "three", "four" }) other.Post("Anne", s);
			other.Post("Bob", "five six seven eight nine ten eleven twelve");
			TestGame.Steps("frames=2");
			Assert.Equal(new[] { "Anne: one", "Anne: two", "Anne: three", "Anne: four", "Bob: five six seven eight nine ten", " eleven twelve" }, ChatLines());
		}
		finally { room.Stop(); }
	}

	[Fact]
	public void AMatchFromTheLobbysStartRunsTheDetectorsUntilTheMenuLoadsAgain()
	{
		OpenMultiplayer();
		SpeedHackDetector.ReportDetection();
		Assert.DoesNotContain("cheating detected", TestGame.Log());
		// The start button: the sea scene in a match at the config's hour, the player's sailing ship spawned.
		MultiplayerSession.instance.gameConfig.hour = 20;
		TestGame.Steps("MultiplayerSession.StartGame");
		MultiplayerGame g = MultiplayerGame.instance;
		Assert.Equal("sea", Application.loadedLevelName);
		Assert.Equal(4, TestGame.Get<SceneBuilder>().ambientType);
		Assert.Equal(new object[] { eParty.netPlayer1, Player.manifest[0].typeID, Player.manifest[0].myName },
			new object[] { ShipControl.GetShip().party, ShipControl.GetShip().manifest.typeID, ShipControl.GetShip().manifest.myName });
		// A detection marks the local player.
		TestGame.Steps("SpeedHackDetector.ReportDetection");
		Assert.Contains("cheating detected: speed hack", TestGame.Log());
		Assert.True(g.GetLocalPlayer().isDetectedCheating);
		// On iOS the check is off: the detection is logged, the player not marked.
		g.GetLocalPlayer().isDetectedCheating = false;
		Platform.iOS = true;
		try
		{
			Assert.False(AntiCheat.IsCheckMultiplayerCheating());
			ObscuredCheatingDetector.ReportDetection();
		}
		finally { Platform.iOS = false; }
		Assert.Contains("cheating detected: altered values", TestGame.Log());
		Assert.False(g.GetLocalPlayer().isDetectedCheating);
		Assert.True(AntiCheat.IsCheckMultiplayerCheating());
		// The menu loaded again ends the match, which stops them.
		TestGame.Steps("Application.LoadLevel=shipyard");
		Assert.False(MultiplayerGame.instance);
		EngineHost.Log.Clear();
		SpeedHackDetector.ReportDetection();
		ObscuredCheatingDetector.ReportDetection();
		Assert.DoesNotContain("cheating detected", TestGame.Log());
	}
}
