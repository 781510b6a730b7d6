// Stand-in for the Unity engine's Application, Screen, SystemInfo, Time, Debug, GUILayout and
// PlayerPrefs (kept in a file under persistentDataPath, so a player's data survives a restart).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum UserAuthorization { WebCam = 1 }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>The folder the host keeps the player's files in.</summary>
        public static string persistentDataPath { get; set; } = Path.GetTempPath();

        /// <summary>Camera permission; granted unless the host says not.</summary>
        public static bool webCamAuthorized = true;

        internal static void Reset()
        {
            webCamAuthorized = true;
            Screen.width = 1080;
            Screen.height = 1920;
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            return mode != UserAuthorization.WebCam || webCamAuthorized;
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quit = true;
        }

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class SystemInfo
    {
        /// <summary>The stand-in device is a phone with a gyroscope.</summary>
        public static bool supportsGyroscope { get { return true; } }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1 / 60f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)Engine.clock; } }
        public static float realtimeSinceStartup { get { return (float)Engine.clock; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class GUILayout
    {
        /// <summary>The labels drawn in this frame's OnGUI, for the host's screen listing.</summary>
        public static readonly List<string> lines = new List<string>();

        public static void Label(string text) { lines.Add(text); }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static bool dirty;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Reset()
        {
            store = null;
            dirty = false;
        }

        public static int GetInt(string key)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : 0;
        }

        public static string GetString(string key)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : "";
        }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            dirty = true;
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            dirty = true;
        }

        /// <summary>Writes the changes to disk; the engine calls it at the end of every frame.</summary>
        public static void Save()
        {
            if (!dirty)
                return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
            dirty = false;
        }
    }
}
