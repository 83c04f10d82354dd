// Stand-in for the HomeNet networking plug-in's settings and address helper (HomeNet.NetConfig, NetAddress, DebugLevel).
namespace HomeNet
{
	public enum DebugLevel { NONE, ERRORS, WARNINGS, ALL }

	public static class NetConfig
	{
		public static DebugLevel debugLevel;
		public static bool debugInternalLog, outputToDefaultLog;
		public static string gameID;
		public static int gameProtocolVersion;
		public static string masterIPReplyHost, masterIPReplySecondHost, masterSessionsHost, chatHost;
		public static int masterIPReplyPort, masterIPReplySecondPort, masterSessionsPort;
		public static int[] chatRoomPorts;
		public static string[] chatRoomNames;
		public static int defaultLanDiscoveryTimeoutMs;
	}

	public static class NetAddress
	{
		// "host:port" (the port after the last ':'); a malformed entry returns false and leaves host and port unchanged.
		public static bool GetIPPortFromString(string hostPort, ref string host, ref int port)
		{
			if (hostPort == null) return false;
			hostPort = hostPort.Trim();
			int sep = hostPort.LastIndexOf(':');
			int p;
			if (sep <= 0 || !int.TryParse(hostPort.Substring(sep + 1), out p) || p <= 0 || p > 65535) return false;
			host = hostPort.Substring(0, sep);
			port = p;
			return true;
		}
	}
}
