// Stand-in for Unity's Application, PlayerPrefs, Debug, Screen, SystemInfo and SceneManager (not on
// this machine): data paths, prefs kept in a text file, log lines recorded in EngineHost.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        static string s_DataPath;

        public static string persistentDataPath
        {
            get
            {
                // Unity's persistentDataPath is a platform folder that the engine chooses; here it
                // is a PersistentData folder under the working directory unless the host sets
                // another path through SetDataPath.
                if (s_DataPath == null)
                    SetDataPath("PersistentData");
                return s_DataPath;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        internal static void SetDataPath(string path)
        {
            s_DataPath = Path.GetFullPath(path);
            Directory.CreateDirectory(s_DataPath);
        }

        public static void OpenURL(string url)
        {
            // Unity opens the URL with the system's handler, but this stub only logs it.
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unity ends the player on Quit, but here the process keeps running after the log line
            // and the OnApplicationQuit message.
            Debug.Log("Quit");
            EngineHost.SendToAll("OnApplicationQuit");
        }

        public static void LoadLevel(string name)
        {
            EngineHost.LoadScene(name);
        }
    }

    // Lines "key<TAB>i|f<value>" in PlayerPrefs.txt of persistentDataPath; written on every Set.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return s_Values;
            }
        }

        internal static void Forget()
        {
            s_Values = null;
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in s_Values)
                lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(s_File, lines);
        }

        static string Get(string key, char kind)
        {
            return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            lock (EngineHost.Log)
            {
                Console.WriteLine(line);
                EngineHost.Log.Add(line);
            }
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored here, while Unity applies it with the new size.
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }

    public static class SystemInfo
    {
        static string s_Id;

        // Stable per machine and user: a hash of both, as hex.
        public static string deviceUniqueIdentifier => s_Id ?? (s_Id = Convert.ToHexString(
            SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant());
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.LoadScene(sceneName);
        }
    }
}
