using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HomeNet;
using Xunit;

// J33 connection settings, J34 chat.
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
}
