// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): PlayerPrefs with names and values XOR-encrypted with the prefs key, optionally locked to this device.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public enum DeviceLockLevel { None, Soft, Strict }

		// Keep a plain PlayerPrefs value after it was moved into obscured storage.
		public static bool preservePlayerPrefs;
		public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;
		static string cryptoKey = "e806f6";
		static string deviceId;

		public static void SetNewCryptoKey(string newKey) { cryptoKey = newKey; }

		public static void ForceLockToDeviceInit()
		{
			// A stable hash (FNV-1a) of this machine and user names.
			uint h = 2166136261;
			foreach (char c in Environment.MachineName + "/" + Environment.UserName) h = (h ^ c) * 16777619;
			deviceId = lockToDevice == DeviceLockLevel.None ? string.Empty : h.ToString("x8");
		}

		static string Xor(string s)
		{
			StringBuilder b = new StringBuilder(s);
			if (!string.IsNullOrEmpty(cryptoKey))
				for (int i = 0; i < b.Length; i++) b[i] = (char)(b[i] ^ cryptoKey[i % cryptoKey.Length]);
			return b.ToString();
		}

		static string Encrypt(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(Xor(s))); }
		static string Decrypt(string s) { return Xor(Encoding.UTF8.GetString(Convert.FromBase64String(s))); }

		public static bool HasKey(string key) { return PlayerPrefs.HasKey(Encrypt(key)) || PlayerPrefs.HasKey(key); }

		public static void SetString(string key, string value)
		{
			if (deviceId == null) ForceLockToDeviceInit();
			PlayerPrefs.SetString(Encrypt(key), Encrypt(deviceId + ":" + value));
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string ekey = Encrypt(key);
			if (!PlayerPrefs.HasKey(ekey))
			{
				// A plain PlayerPrefs value under that name is moved into obscured storage.
				if (!PlayerPrefs.HasKey(key)) return defaultValue;
				string plain = PlayerPrefs.GetString(key);
				SetString(key, plain);
				if (!preservePlayerPrefs) PlayerPrefs.DeleteKey(key);
				return plain;
			}
			if (deviceId == null) ForceLockToDeviceInit();
			string v = Decrypt(PlayerPrefs.GetString(ekey));
			int sep = v.IndexOf(':');
			if (sep < 0) return defaultValue;
			// A value saved on another device is not read while prefs are locked to this one.
			if (lockToDevice != DeviceLockLevel.None && v.Substring(0, sep) != deviceId) return defaultValue;
			return v.Substring(sep + 1);
		}
	}
}
