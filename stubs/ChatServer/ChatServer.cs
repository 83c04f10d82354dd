// Stand-in for the multiplayer chat server that HomeNet's chat talks to: in-process chat rooms, each listening on a host:port of this machine and keeping a bounded history.
using System.Collections.Generic;
using System.Net;

namespace HomeNet
{
	public class ChatServer
	{
		static readonly object sync = new object();
		static readonly Dictionary<string, ChatServer> listening = new Dictionary<string, ChatServer>();
		readonly string address;
		readonly int maxLines;
		readonly List<string> history = new List<string>();
		internal int version;

		ChatServer(string address, int maxLines) { this.address = address; this.maxLines = maxLines; }

		// This machine answers to localhost and its loopback addresses; any other host has no server here.
		static string Address(string host, int port)
		{
			host = (host ?? string.Empty).Trim().ToLowerInvariant();
			IPAddress ip;
			if (IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip)) host = "localhost";
			return host + ":" + port;
		}

		// Starts a room at host:port (replacing one already there) keeping the last maxLines lines.
		public static ChatServer Start(string host, int port, int maxLines = 50)
		{
			lock (sync)
			{
				ChatServer s = new ChatServer(Address(host, port), maxLines);
				listening[s.address] = s;
				return s;
			}
		}

		public void Stop()
		{
			lock (sync)
			{
				ChatServer s;
				if (listening.TryGetValue(address, out s) && s == this) listening.Remove(address);
			}
		}

		internal static ChatServer Find(string host, int port)
		{
			lock (sync)
			{
				ChatServer s;
				return listening.TryGetValue(Address(host, port), out s) ? s : null;
			}
		}

		internal bool IsListening { get { lock (sync) { ChatServer s; return listening.TryGetValue(address, out s) && s == this; } } }

		public List<string> GetHistory() { lock (sync) return new List<string>(history); }

		// Adds "name: text" as the newest line, dropping the oldest beyond the limit; every client sees the new history.
		internal void Post(string playerName, string text)
		{
			lock (sync)
			{
				history.Add(string.IsNullOrEmpty(playerName) ? text : playerName + ": " + text);
				if (history.Count > maxLines) history.RemoveRange(0, history.Count - maxLines);
				version++;
			}
		}
	}

	public class ChatClient
	{
		ChatServer server;
		int seenVersion = -1;

		// Connects to the room at host:port; null when no server listens there.
		public static ChatClient Connect(string host, int port)
		{
			ChatServer s = ChatServer.Find(host, port);
			return s == null ? null : new ChatClient { server = s };
		}

		public bool Connected { get { return server != null && server.IsListening; } }

		// Posts a line to the room.
		public void Post(string playerName, string text)
		{
			if (Connected) server.Post(playerName, text);
		}

		// Fills lines with the history when it changed since the last call; false when nothing is new.
		public bool ReceiveHistory(List<string> lines)
		{
			if (!Connected || server.version == seenVersion) return false;
			seenVersion = server.version;
			lines.Clear();
			lines.AddRange(server.GetHistory());
			return true;
		}

		public void Close() { server = null; }
	}
}
