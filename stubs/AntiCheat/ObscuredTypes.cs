// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat): values held encoded with a random key beside a plain
// check copy. A memory editor changes the plain copy; reading a value whose copy no longer matches reports it.
using System;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action detected;

        public static void StartDetection(Action callback) => detected = callback;

        internal static T Checked<T>(T value, T plain)
        {
            if (!value.Equals(plain)) detected?.Invoke();
            return value;
        }
    }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int key, hidden, plain;

        ObscuredInt(int value)
        {
            key = System.Random.Shared.Next();
            hidden = value ^ key;
            plain = value;
        }

        int Value => ObscuredCheatingDetector.Checked(hidden ^ key, plain);

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt o) => o.Value;
        public static ObscuredInt operator ++(ObscuredInt o) => o.Value + 1;
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
    }

    public struct ObscuredFloat
    {
        readonly int key, hidden;
        readonly float plain;

        ObscuredFloat(float value)
        {
            key = System.Random.Shared.Next();
            hidden = BitConverter.SingleToInt32Bits(value) ^ key;
            plain = value;
        }

        float Value => ObscuredCheatingDetector.Checked(BitConverter.Int32BitsToSingle(hidden ^ key), plain);

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat o) => o.Value;
        public override string ToString() => Value.ToString();
        public string ToString(string format) => Value.ToString(format);
    }

    public sealed class ObscuredString
    {
        readonly int key = System.Random.Shared.Next(1, char.MaxValue);
        readonly char[] hidden;
        readonly string plain;

        ObscuredString(string value)
        {
            hidden = value.Select(c => (char)(c ^ key)).ToArray();
            plain = value;
        }

        string Value => ObscuredCheatingDetector.Checked(new string(hidden.Select(c => (char)(c ^ key)).ToArray()), plain);

        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString(value);
        public static implicit operator string(ObscuredString o) => o?.Value;
        public override bool Equals(object obj) => Value.Equals(obj is ObscuredString o ? o.Value : obj);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value;
    }

    /// <summary>Keeps its values in PlayerPrefs.</summary>
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        /// <summary>
        /// A key that was never set throws here, because the stub PlayerPrefs indexes its
        /// dictionary, whereas the toolkit, like Unity, returns a default. Values are also kept
        /// unencrypted under the same key, unlike the toolkit, which encrypts them.
        /// </summary>
        public static int GetInt(string key) => PlayerPrefs.GetInt(key);
        public static float GetFloat(string key) => PlayerPrefs.GetFloat(key);
        public static string GetString(string key) => PlayerPrefs.GetString(key);
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static void Save() => PlayerPrefs.Save();
    }
}
