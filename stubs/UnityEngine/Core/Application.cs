// Stands in for Unity's Application, Screen, QualitySettings and SystemInfo (headless; the screen is 1920 by 1080).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static int s_targetFrameRate = -1;

        // UNITY_PERSISTENT_DATA_PATH moves it; else a folder under the user's local application data (or beside the program).
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    path = string.IsNullOrEmpty(local)
                        ? Path.Combine(AppContext.BaseDirectory, "PersistentData")
                        : Path.Combine(local, "UnityStandIn", "Flashback");
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets").Replace('\\', '/'); }
        }
        public static int targetFrameRate { get { return s_targetFrameRate; } set { s_targetFrameRate = value; } }

        // Ends the player loop: the frame sends OnApplicationQuit and PlayerLoop.QuitRequested becomes true.
        public static void Quit() { PlayerLoop.RequestQuit(); }

        internal static void Clear()
        {
            s_targetFrameRate = -1;
            QualitySettings.vSyncCount = 1;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        // The stand-in's Graphics can copy textures, so image effects count as supported.
        public static bool supportsImageEffects { get { return true; } }
    }
}
