// Stands in for Unity's Application, Screen, QualitySettings and SystemInfo (headless; the host sets the screen size).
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
        static int s_width = 1920;
        static int s_height = 1080;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }

        // Host: the size of the (headless) screen.
        public static void SetSize(int width, int height)
        {
            s_width = width;
            s_height = height;
        }

        internal static void Clear()
        {
            s_width = 1920;
            s_height = 1080;
        }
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
