// Stand-in for the Unity 4 engine's application services: input, logging, scene loading, quitting and saved
// preferences. The host sets the input for one frame and reads `quit`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static int touchCount;
        public static TouchPhase phase;
        public static Vector3 mousePosition;
        public static KeyCode key;

        public static Touch GetTouch(int index) => new Touch { phase = phase };
        public static bool GetKey(KeyCode k) => key == k;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string loadedLevelName;
        /// <summary>For the host: set once Quit has run; the run ends.</summary>
        public static bool quit;

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.LoadLater(name);

        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit()
        {
            if (quit) return;
            quit = true;
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Console.WriteLine("quit");
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working directory: read at start, written by Save and at quit.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => int.Parse(values[key], CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(values[key], CultureInfo.InvariantCulture);
        public static string GetString(string key) => values[key];
        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => values[key] = value;
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }
}
