// Stand-in for Unity's Application, PlayerPrefs, Resources, Debug, Screen and SystemInfo.
// SystemInfo.deviceUniqueIdentifier is a hash of the data folder, one id per player there.
// Application.persistentDataPath comes from the UNITY_DATA_PATH environment variable (default: a
// folder under the temp dir) and can be set by tests; PlayerPrefs live in a JSON file there.
// Application.Quit sets Application.quitRequested and raises Application.quitting, which the host's
// loop watches. Resources.Load returns what the host registered with Resources.Register; a missing
// Sprite is a blank placeholder. Debug writes to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        static string overridePath;

        public static event Action quitting;

        /// <summary>True once Application.Quit was called; the host's loop ends on it.</summary>
        public static bool quitRequested { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                var p = overridePath ?? Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                {
                    p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                }
                Directory.CreateDirectory(p);
                return p;
            }
            set => overridePath = value;
        }

        public static string identifier { get; set; } = "com.example.game";

        public static void Quit()
        {
            if (quitRequested)
            {
                return;
            }
            quitRequested = true;
            Debug.Log("Application.Quit");
            Engine.QuitMessages();
            quitting?.Invoke();
        }

        internal static void ResetState() => quitRequested = false;
    }

    public static class Debug
    {
        static readonly object gate = new object();

        public static bool isDebugBuild { get; set; } = true;

        static void Write(string prefix, object message)
        {
            string text = message?.ToString() ?? "Null";
            lock (gate)
            {
                Console.Out.WriteLine(prefix + text);
                Console.Out.Flush();
            }
        }

        public static void Log(object message) => Write("", message);
        /// <summary>
        /// The context object is dropped here, and each line is only a prefix and the text; Unity
        /// uses the context to point its Console entry at that object and stores a stack trace with
        /// each entry.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogWarning(object message, Object context) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogError(object message, Object context) => Write("[Error] ", message);
        public static void LogException(Exception exception) => Write("[Exception] ", exception);
        public static void LogException(Exception exception, Object context) => Write("[Exception] ", exception);

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Debug.Break pauses the Editor.
        /// </summary>
        public static void Break()
        {
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = new Dictionary<string, string>();
                    try
                    {
                        if (File.Exists(path))
                        {
                            values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? values;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: unreadable file " + path + ": " + e.Message);
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
            loadedFrom = null;
        }

        /// <summary>
        /// Every Set and DeleteKey rewrites the whole file at once; Unity holds changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Put(string key, string v)
        {
            Values[key] = v;
            Save();
        }

        static bool TryGet(string key, char kind, out string v)
        {
            v = null;
            if (key == null || !Values.TryGetValue(key, out var raw) || raw.Length < 2 || raw[0] != kind)
            {
                return false;
            }
            v = raw.Substring(2);
            return true;
        }

        public static void SetInt(string key, int value) => Put(key, "i:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Put(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Put(key, "s:" + value);

        public static int GetInt(string key, int defaultValue = 0)
        {
            return TryGet(key, 'i', out var v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return TryGet(key, 'f', out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") => TryGet(key, 's', out var v) ? v : defaultValue;
        public static bool HasKey(string key) => key != null && Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (key != null && Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            try
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot save: " + e.Message);
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host side: makes obj loadable at path; a GameObject becomes a prefab asset.</summary>
        public static void Register(string path, Object obj)
        {
            assets[path] = obj;
            if (obj is GameObject go)
            {
                Engine.MakeAsset(go);
            }
        }

        internal static void Clear() => assets.Clear();

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out var o) && !o.destroyed)
            {
                if (systemTypeInstance.IsInstanceOfType(o))
                {
                    return o;
                }
                if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return g.GetComponent(systemTypeInstance);
                }
            }
            if (systemTypeInstance == typeof(Sprite))
            {
                var s = new Sprite { name = path };
                assets[path] = s;
                return s;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with a fixed default of 1136 by 640, unlike Unity, where Screen.width and
        /// Screen.height are read-only and report the real window or display.
        /// </summary>
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;

        internal static void Reset()
        {
            width = 1136;
            height = 640;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Application.persistentDataPath))).ToLowerInvariant();
    }
}
