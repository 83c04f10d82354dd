// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt keeps its value XOR-encrypted with a key that SetNewCryptoKey sets and ApplyNewCryptoKey applies; the other types, which the game only gives a key, hold that key.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		static int cryptoKey = 444444;
		[SerializeField] int currentCryptoKey;
		[SerializeField] int hiddenValue;

		ObscuredInt(int v) { int k = currentCryptoKey = cryptoKey; hiddenValue = v ^ k; }
		public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredInt(value); }
		/// <summary>
		/// Reading never checks for tampering in this stub: the toolkit's ObscuredInt also keeps a
		/// fake copy and reports a mismatch to ObscuredCheatingDetector, which here happens only
		/// through ReportDetection.
		/// </summary>
		public int value { get { int h = hiddenValue; int k = currentCryptoKey; return h ^ k; } }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public override bool Equals(object o) { return o is ObscuredInt x ? x.value.Equals(value) : o is int y && y.Equals(value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	// The game only gives these types a key; no value of them exists.
	public struct ObscuredUInt { internal static uint cryptoKey; public static void SetNewCryptoKey(uint newKey) { cryptoKey = newKey; } }
	public struct ObscuredLong { internal static long cryptoKey; public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; } }
	public struct ObscuredULong { internal static ulong cryptoKey; public static void SetNewCryptoKey(ulong newKey) { cryptoKey = newKey; } }
	public struct ObscuredShort { internal static short cryptoKey; public static void SetNewCryptoKey(short newKey) { cryptoKey = newKey; } }
	public struct ObscuredUShort { internal static ushort cryptoKey; public static void SetNewCryptoKey(ushort newKey) { cryptoKey = newKey; } }
	public struct ObscuredByte { internal static byte cryptoKey; public static void SetNewCryptoKey(byte newKey) { cryptoKey = newKey; } }
	public struct ObscuredSByte { internal static sbyte cryptoKey; public static void SetNewCryptoKey(sbyte newKey) { cryptoKey = newKey; } }
	public struct ObscuredChar { internal static char cryptoKey; public static void SetNewCryptoKey(char newKey) { cryptoKey = newKey; } }
	public struct ObscuredBool { internal static byte cryptoKey; public static void SetNewCryptoKey(byte newKey) { cryptoKey = newKey; } }
	public struct ObscuredFloat { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
	public struct ObscuredDouble { internal static long cryptoKey; public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; } }
	public struct ObscuredDecimal { internal static long cryptoKey; public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; } }
	public struct ObscuredVector2 { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
	public struct ObscuredVector3 { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
	public struct ObscuredQuaternion { internal static int cryptoKey; public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; } }
	public struct ObscuredString { internal static string cryptoKey; public static void SetNewCryptoKey(string newKey) { cryptoKey = newKey; } }
}
