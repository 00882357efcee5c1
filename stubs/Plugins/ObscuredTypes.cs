// Replacement for the CodeStage Anti-Cheat plug-in's obscured types and ObscuredPrefs
// (real work: values are kept XOR-obscured in memory under a per-value random key, and
// ObscuredPrefs stores into UnityEngine.PlayerPrefs with both key and value obscured).
// Written from the callers in src/; the scheme is this project's own.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>Source of the per-value keys (never 0 so a stored value differs from the plain one).</summary>
	internal static class ObscureKeys
	{
		static uint state = (uint)Environment.TickCount | 1u;

		internal static int Next()
		{
			// xorshift32
			uint x = state;
			x ^= x << 13;
			x ^= x >> 17;
			x ^= x << 5;
			state = x;
			return (int)(x | 1u);
		}

		[StructLayout(LayoutKind.Explicit)]
		struct FloatBits
		{
			[FieldOffset(0)] public float f;
			[FieldOffset(0)] public int i;
		}

		internal static int FloatToBits(float f) { FloatBits b = default(FloatBits); b.f = f; return b.i; }

		internal static float BitsToFloat(int i) { FloatBits b = default(FloatBits); b.i = i; return b.f; }
	}

	/// <summary>An int kept obscured in memory; behaves as an int (default value 0).</summary>
	public struct ObscuredInt
	{
		int key;
		int hidden;

		ObscuredInt(int value)
		{
			key = ObscureKeys.Next();
			hidden = value ^ key;
		}

		int Value { get { return hidden ^ key; } }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Value; }

		public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.Value + 1); }
		public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.Value - 1); }

		public override bool Equals(object obj) { if (!(obj is ObscuredInt)) return false; ObscuredInt o = (ObscuredInt)obj; return Value == o.Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A long kept obscured in memory; behaves as a long (default value 0).</summary>
	public struct ObscuredLong
	{
		long key;
		long hidden;

		ObscuredLong(long value)
		{
			key = ((long)ObscureKeys.Next() << 32) | (uint)ObscureKeys.Next();
			hidden = value ^ key;
		}

		long Value { get { return hidden ^ key; } }

		public static implicit operator ObscuredLong(long value) { return new ObscuredLong(value); }
		public static implicit operator long(ObscuredLong value) { return value.Value; }

		public static ObscuredLong operator ++(ObscuredLong v) { return new ObscuredLong(v.Value + 1); }
		public static ObscuredLong operator --(ObscuredLong v) { return new ObscuredLong(v.Value - 1); }

		public override bool Equals(object obj) { if (!(obj is ObscuredLong)) return false; ObscuredLong o = (ObscuredLong)obj; return Value == o.Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A float kept obscured in memory (its bits XORed); behaves as a float (default value 0).</summary>
	public struct ObscuredFloat
	{
		int key;
		int hidden;

		ObscuredFloat(float value)
		{
			key = ObscureKeys.Next();
			hidden = ObscureKeys.FloatToBits(value) ^ key;
		}

		float Value { get { return ObscureKeys.BitsToFloat(hidden ^ key); } }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.Value; }

		public static ObscuredFloat operator ++(ObscuredFloat v) { return new ObscuredFloat(v.Value + 1f); }
		public static ObscuredFloat operator --(ObscuredFloat v) { return new ObscuredFloat(v.Value - 1f); }

		public override bool Equals(object obj) { if (!(obj is ObscuredFloat)) return false; ObscuredFloat o = (ObscuredFloat)obj; return Value.Equals(o.Value); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A bool kept obscured in memory; behaves as a bool (default value false).</summary>
	public struct ObscuredBool
	{
		int key;
		int hidden;

		ObscuredBool(bool value)
		{
			key = ObscureKeys.Next();
			// false is stored as the key itself, true as the key with its low bits turned over.
			hidden = key ^ (value ? 0x2D5 : 0);
		}

		bool Value { get { return (hidden ^ key) != 0; } }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.Value; }

		public override bool Equals(object obj) { if (!(obj is ObscuredBool)) return false; ObscuredBool o = (ObscuredBool)obj; return Value == o.Value; }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A string kept obscured in memory (each char XORed); behaves as a string, null included.</summary>
	public sealed class ObscuredString
	{
		readonly int key;
		readonly char[] hidden;

		ObscuredString(string value)
		{
			key = ObscureKeys.Next();
			hidden = new char[value.Length];
			for (int i = 0; i < value.Length; i++)
				hidden[i] = (char)(value[i] ^ Mask(i));
		}

		char Mask(int i) { return (char)((key >> (i % 3 * 8)) ^ (i * 31)); }

		string Value
		{
			get
			{
				char[] plain = new char[hidden.Length];
				for (int i = 0; i < hidden.Length; i++)
					plain[i] = (char)(hidden[i] ^ Mask(i));
				return new string(plain);
			}
		}

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return ReferenceEquals(value, null) ? null : value.Value; }

		public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }
		public static bool operator ==(ObscuredString a, string b) { return (string)a == b; }
		public static bool operator !=(ObscuredString a, string b) { return (string)a != b; }
		public static bool operator ==(string a, ObscuredString b) { return a == (string)b; }
		public static bool operator !=(string a, ObscuredString b) { return a != (string)b; }

		public override bool Equals(object obj)
		{
			ObscuredString o = obj as ObscuredString;
			string s = ReferenceEquals(o, null) ? obj as string : o.Value;
			return s != null && Value == s;
		}
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value; }
	}

	/// <summary>
	/// PlayerPrefs with obscured keys and values. A key is stored as "op." and the hex of its bytes
	/// XORed with a fixed pad; a value is its type letter and text, XORed with a stream seeded from
	/// the key, followed by a check byte, in base 64. A missing or damaged entry reads as the default.
	/// </summary>
	public static class ObscuredPrefs
	{
		const string Pad = "Obscured^Prefs#Pad";

		public static void SetInt(string key, int value) { Write(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			string s = Read(key, 'i');
			return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetLong(string key, long value) { Write(key, 'l', value.ToString(CultureInfo.InvariantCulture)); }
		public static long GetLong(string key, long defaultValue = 0)
		{
			long v;
			string s = Read(key, 'l');
			return s != null && long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetBool(string key, bool value) { Write(key, 'b', value ? "1" : "0"); }
		public static bool GetBool(string key, bool defaultValue = false)
		{
			string s = Read(key, 'b');
			return s == null ? defaultValue : s == "1";
		}

		static string StoredKey(string key)
		{
			byte[] b = Encoding.UTF8.GetBytes(key);
			StringBuilder sb = new StringBuilder("op.", 3 + b.Length * 2);
			for (int i = 0; i < b.Length; i++)
				sb.Append(((byte)(b[i] ^ Pad[i % Pad.Length])).ToString("x2"));
			return sb.ToString();
		}

		static uint Seed(string key)
		{
			uint h = 2166136261u;
			foreach (char c in key)
				h = (h ^ c) * 16777619u;
			return h == 0 ? 1u : h;
		}

		static void Crypt(byte[] data, int count, string key)
		{
			uint x = Seed(key);
			for (int i = 0; i < count; i++)
			{
				x ^= x << 13; x ^= x >> 17; x ^= x << 5;
				data[i] ^= (byte)x;
			}
		}

		static void Write(string key, char type, string text)
		{
			byte[] plain = Encoding.UTF8.GetBytes(type + text);
			byte[] data = new byte[plain.Length + 1];
			byte check = 0x5A;
			for (int i = 0; i < plain.Length; i++)
			{
				data[i] = plain[i];
				check = (byte)((check * 31) ^ plain[i]);
			}
			data[plain.Length] = check;
			Crypt(data, data.Length, key);
			UnityEngine.PlayerPrefs.SetString(StoredKey(key), Convert.ToBase64String(data));
		}

		/// <summary>The stored text of a key when it is there, intact and of the asked type; else null.</summary>
		static string Read(string key, char type)
		{
			string stored = StoredKey(key);
			if (!UnityEngine.PlayerPrefs.HasKey(stored))
				return null;
			byte[] data;
			try { data = Convert.FromBase64String(UnityEngine.PlayerPrefs.GetString(stored)); }
			catch (FormatException) { return null; }
			if (data.Length < 2)
				return null;
			Crypt(data, data.Length, key);
			byte check = 0x5A;
			for (int i = 0; i < data.Length - 1; i++)
				check = (byte)((check * 31) ^ data[i]);
			if (check != data[data.Length - 1] || data[0] != (byte)type)
				return null;
			return Encoding.UTF8.GetString(data, 1, data.Length - 2);
		}
	}
}
