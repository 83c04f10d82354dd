// Stand-in for the Unity engine (UnityEngine): SystemInfo, from this machine (settable by the host).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get; set; } = System.Runtime.InteropServices.RuntimeInformation.OSDescription;
	}
}
