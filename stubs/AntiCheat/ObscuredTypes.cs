// Stand-in for the Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values kept XOR-encrypted with a key that SetNewCryptoKey sets and ApplyNewCryptoKey applies.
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
		public int value { get { int h = hiddenValue; int k = currentCryptoKey; return h ^ k; } }
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public static ObscuredInt operator ++(ObscuredInt a) { return a.value + 1; }
		public static ObscuredInt operator --(ObscuredInt a) { return a.value - 1; }
		public override bool Equals(object o) { return o is ObscuredInt x ? x.value.Equals(value) : o is int y && y.Equals(value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredUInt
	{
		static uint cryptoKey = 240513;
		[SerializeField] uint currentCryptoKey;
		[SerializeField] uint hiddenValue;

		ObscuredUInt(uint v) { uint k = currentCryptoKey = cryptoKey; hiddenValue = v ^ k; }
		public static void SetNewCryptoKey(uint newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredUInt(value); }
		public uint value { get { uint h = hiddenValue; uint k = currentCryptoKey; return h ^ k; } }
		public static implicit operator ObscuredUInt(uint v) { return new ObscuredUInt(v); }
		public static implicit operator uint(ObscuredUInt o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredLong
	{
		static long cryptoKey = 444442;
		[SerializeField] long currentCryptoKey;
		[SerializeField] long hiddenValue;

		ObscuredLong(long v) { long k = currentCryptoKey = cryptoKey; hiddenValue = v ^ k; }
		public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredLong(value); }
		public long value { get { long h = hiddenValue; long k = currentCryptoKey; return h ^ k; } }
		public static implicit operator ObscuredLong(long v) { return new ObscuredLong(v); }
		public static implicit operator long(ObscuredLong o) { return o.value; }
		public static ObscuredLong operator ++(ObscuredLong a) { return a.value + 1; }
		public static ObscuredLong operator --(ObscuredLong a) { return a.value - 1; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredULong
	{
		static ulong cryptoKey = 444443;
		[SerializeField] ulong currentCryptoKey;
		[SerializeField] ulong hiddenValue;

		ObscuredULong(ulong v) { ulong k = currentCryptoKey = cryptoKey; hiddenValue = v ^ k; }
		public static void SetNewCryptoKey(ulong newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredULong(value); }
		public ulong value { get { ulong h = hiddenValue; ulong k = currentCryptoKey; return h ^ k; } }
		public static implicit operator ObscuredULong(ulong v) { return new ObscuredULong(v); }
		public static implicit operator ulong(ObscuredULong o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredShort
	{
		static short cryptoKey = 214;
		[SerializeField] short currentCryptoKey;
		[SerializeField] short hiddenValue;

		ObscuredShort(short v) { short k = currentCryptoKey = cryptoKey; hiddenValue = (short)(v ^ k); }
		public static void SetNewCryptoKey(short newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredShort(value); }
		public short value { get { short h = hiddenValue; short k = currentCryptoKey; return (short)(h ^ k); } }
		public static implicit operator ObscuredShort(short v) { return new ObscuredShort(v); }
		public static implicit operator short(ObscuredShort o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredUShort
	{
		static ushort cryptoKey = 224;
		[SerializeField] ushort currentCryptoKey;
		[SerializeField] ushort hiddenValue;

		ObscuredUShort(ushort v) { ushort k = currentCryptoKey = cryptoKey; hiddenValue = (ushort)(v ^ k); }
		public static void SetNewCryptoKey(ushort newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredUShort(value); }
		public ushort value { get { ushort h = hiddenValue; ushort k = currentCryptoKey; return (ushort)(h ^ k); } }
		public static implicit operator ObscuredUShort(ushort v) { return new ObscuredUShort(v); }
		public static implicit operator ushort(ObscuredUShort o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredByte
	{
		static byte cryptoKey = 244;
		[SerializeField] byte currentCryptoKey;
		[SerializeField] byte hiddenValue;

		ObscuredByte(byte v) { byte k = currentCryptoKey = cryptoKey; hiddenValue = (byte)(v ^ k); }
		public static void SetNewCryptoKey(byte newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredByte(value); }
		public byte value { get { byte h = hiddenValue; byte k = currentCryptoKey; return (byte)(h ^ k); } }
		public static implicit operator ObscuredByte(byte v) { return new ObscuredByte(v); }
		public static implicit operator byte(ObscuredByte o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredSByte
	{
		static sbyte cryptoKey = 112;
		[SerializeField] sbyte currentCryptoKey;
		[SerializeField] sbyte hiddenValue;

		ObscuredSByte(sbyte v) { sbyte k = currentCryptoKey = cryptoKey; hiddenValue = (sbyte)(v ^ k); }
		public static void SetNewCryptoKey(sbyte newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredSByte(value); }
		public sbyte value { get { sbyte h = hiddenValue; sbyte k = currentCryptoKey; return (sbyte)(h ^ k); } }
		public static implicit operator ObscuredSByte(sbyte v) { return new ObscuredSByte(v); }
		public static implicit operator sbyte(ObscuredSByte o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredChar
	{
		static char cryptoKey = '\x2014';
		[SerializeField] char currentCryptoKey;
		[SerializeField] char hiddenValue;

		ObscuredChar(char v) { char k = currentCryptoKey = cryptoKey; hiddenValue = (char)(v ^ k); }
		public static void SetNewCryptoKey(char newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredChar(value); }
		public char value { get { char h = hiddenValue; char k = currentCryptoKey; return (char)(h ^ k); } }
		public static implicit operator ObscuredChar(char v) { return new ObscuredChar(v); }
		public static implicit operator char(ObscuredChar o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredBool
	{
		static byte cryptoKey = 215;
		[SerializeField] byte currentCryptoKey;
		[SerializeField] int hiddenValue;

		ObscuredBool(bool v) { byte k = currentCryptoKey = cryptoKey; hiddenValue = (v ? 1 : 0) ^ k; }
		public static void SetNewCryptoKey(byte newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredBool(value); }
		public bool value { get { int h = hiddenValue; byte k = currentCryptoKey; return (h ^ k) != 0; } }
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
		public static implicit operator bool(ObscuredBool o) { return o.value; }
		public override bool Equals(object o) { return o is ObscuredBool x ? x.value.Equals(value) : o is bool y && y.Equals(value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredFloat
	{
		static int cryptoKey = 230887;
		[SerializeField] int currentCryptoKey;
		[SerializeField] int hiddenValue;

		ObscuredFloat(float v) { int k = currentCryptoKey = cryptoKey; hiddenValue = BitConverter.SingleToInt32Bits(v) ^ k; }
		public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredFloat(value); }
		public float value { get { int h = hiddenValue; int k = currentCryptoKey; return BitConverter.Int32BitsToSingle(h ^ k); } }
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat(v); }
		public static implicit operator float(ObscuredFloat o) { return o.value; }
		public static ObscuredFloat operator ++(ObscuredFloat a) { return a.value + 1; }
		public static ObscuredFloat operator --(ObscuredFloat a) { return a.value - 1; }
		public override bool Equals(object o) { return o is ObscuredFloat x ? x.value.Equals(value) : o is float y && y.Equals(value); }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredDouble
	{
		static long cryptoKey = 210987;
		[SerializeField] long currentCryptoKey;
		[SerializeField] long hiddenValue;

		ObscuredDouble(double v) { long k = currentCryptoKey = cryptoKey; hiddenValue = BitConverter.DoubleToInt64Bits(v) ^ k; }
		public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredDouble(value); }
		public double value { get { long h = hiddenValue; long k = currentCryptoKey; return BitConverter.Int64BitsToDouble(h ^ k); } }
		public static implicit operator ObscuredDouble(double v) { return new ObscuredDouble(v); }
		public static implicit operator double(ObscuredDouble o) { return o.value; }
		public static ObscuredDouble operator ++(ObscuredDouble a) { return a.value + 1; }
		public static ObscuredDouble operator --(ObscuredDouble a) { return a.value - 1; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredDecimal
	{
		static long cryptoKey = 209208;
		[SerializeField] long currentCryptoKey;
		[SerializeField] int[] hiddenValue;

		ObscuredDecimal(decimal v)
		{
			currentCryptoKey = cryptoKey;
			hiddenValue = decimal.GetBits(v);
			for (int i = 0; i < 4; i++) hiddenValue[i] ^= (int)currentCryptoKey;
		}
		public static void SetNewCryptoKey(long newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredDecimal(value); }
		public decimal value
		{
			get
			{
				if (hiddenValue == null) return 0m;
				int[] b = new int[4];
				for (int i = 0; i < 4; i++) b[i] = hiddenValue[i] ^ (int)currentCryptoKey;
				return new decimal(b);
			}
		}
		public static implicit operator ObscuredDecimal(decimal v) { return new ObscuredDecimal(v); }
		public static implicit operator decimal(ObscuredDecimal o) { return o.value; }
		public override bool Equals(object o) { return o is ObscuredDecimal x ? x.value == value : o is decimal y && y == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value.ToString(); }
	}

	// Vector and rotation components are kept as their float bits XOR the key.
	static class FloatsCrypto
	{
		public static int[] Encrypt(int key, params float[] f)
		{
			int[] h = new int[f.Length];
			for (int i = 0; i < f.Length; i++) h[i] = BitConverter.SingleToInt32Bits(f[i]) ^ key;
			return h;
		}
		public static float Get(int[] h, int key, int i) { return h == null ? 0f : BitConverter.Int32BitsToSingle(h[i] ^ key); }
	}

	[Serializable]
	public struct ObscuredVector2
	{
		static int cryptoKey = 120206;
		[SerializeField] int currentCryptoKey;
		[SerializeField] int[] hiddenValue;

		ObscuredVector2(Vector2 v) { currentCryptoKey = cryptoKey; hiddenValue = FloatsCrypto.Encrypt(cryptoKey, v.x, v.y); }
		public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredVector2(value); }
		public Vector2 value { get { return new Vector2(FloatsCrypto.Get(hiddenValue, currentCryptoKey, 0), FloatsCrypto.Get(hiddenValue, currentCryptoKey, 1)); } }
		public static implicit operator ObscuredVector2(Vector2 v) { return new ObscuredVector2(v); }
		public static implicit operator Vector2(ObscuredVector2 o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredVector3
	{
		static int cryptoKey = 120207;
		[SerializeField] int currentCryptoKey;
		[SerializeField] int[] hiddenValue;

		ObscuredVector3(Vector3 v) { currentCryptoKey = cryptoKey; hiddenValue = FloatsCrypto.Encrypt(cryptoKey, v.x, v.y, v.z); }
		public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredVector3(value); }
		public Vector3 value { get { int k = currentCryptoKey; return new Vector3(FloatsCrypto.Get(hiddenValue, k, 0), FloatsCrypto.Get(hiddenValue, k, 1), FloatsCrypto.Get(hiddenValue, k, 2)); } }
		public static implicit operator ObscuredVector3(Vector3 v) { return new ObscuredVector3(v); }
		public static implicit operator Vector3(ObscuredVector3 o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredQuaternion
	{
		static int cryptoKey = 120205;
		[SerializeField] int currentCryptoKey;
		[SerializeField] int[] hiddenValue;

		ObscuredQuaternion(Quaternion v) { currentCryptoKey = cryptoKey; hiddenValue = FloatsCrypto.Encrypt(cryptoKey, v.x, v.y, v.z, v.w); }
		public static void SetNewCryptoKey(int newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredQuaternion(value); }
		public Quaternion value { get { int k = currentCryptoKey; return new Quaternion(FloatsCrypto.Get(hiddenValue, k, 0), FloatsCrypto.Get(hiddenValue, k, 1), FloatsCrypto.Get(hiddenValue, k, 2), FloatsCrypto.Get(hiddenValue, k, 3)); } }
		public static implicit operator ObscuredQuaternion(Quaternion v) { return new ObscuredQuaternion(v); }
		public static implicit operator Quaternion(ObscuredQuaternion o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	[Serializable]
	public struct ObscuredString
	{
		static string cryptoKey = "4441";
		[SerializeField] string currentCryptoKey;
		[SerializeField] char[] hiddenValue;

		ObscuredString(string v) { currentCryptoKey = cryptoKey; hiddenValue = v == null ? null : Xor(v.ToCharArray(), cryptoKey); }
		static char[] Xor(char[] c, string key)
		{
			if (!string.IsNullOrEmpty(key))
				for (int i = 0; i < c.Length; i++) c[i] = (char)(c[i] ^ key[i % key.Length]);
			return c;
		}
		public static void SetNewCryptoKey(string newKey) { cryptoKey = newKey; }
		public void ApplyNewCryptoKey() { if (currentCryptoKey != cryptoKey) this = new ObscuredString(value); }
		public string value { get { return hiddenValue == null ? null : new string(Xor((char[])hiddenValue.Clone(), currentCryptoKey)); } }
		public static implicit operator ObscuredString(string v) { return new ObscuredString(v); }
		public static implicit operator string(ObscuredString o) { return o.value; }
		public override bool Equals(object o) { return o is ObscuredString x ? x.value == value : o is string y && y == value; }
		public override int GetHashCode() { string v = value; return v == null ? 0 : v.GetHashCode(); }
		public override string ToString() { return value; }
	}
}
