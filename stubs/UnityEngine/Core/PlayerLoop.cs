// Stands in for Unity's player loop: the host runs frames of simulated time through it.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static bool s_inFrame;
        static bool s_quitRequested;
        static bool s_quitSent;

        // Raised by Reset, so the other stand-in classes and the plug-in replacements clear their statics.
        public static event Action OnReset;
        // Raised for every Debug line: the level ("Log", "Warning", "Error", "Exception") and the message.
        public static event Action<string, string> OnLog;

        public static bool QuitRequested { get { return s_quitRequested; } }
        internal static bool InFrame { get { return s_inFrame; } }
        internal static void RequestQuit() { s_quitRequested = true; }
        internal static void RaiseLog(string level, string message)
        {
            Action<string, string> h = OnLog;
            if (h != null)
            {
                h(level, message);
            }
        }

        // Loading the scene runs build; every GameObject created while it runs belongs to the scene.
        public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }

        // One frame: fixed steps, Update, coroutines, LateUpdate, end of frame, pending destroys.
        public static void RunFrame()
        {
            if (s_quitSent || s_inFrame)
            {
                return;
            }
            s_inFrame = true;
            try
            {
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                float dt = 1f / fps;
                Time.s_frameCount++;
                Time.s_deltaTime = dt;
                Time.s_time += dt;
                Time.s_unscaledTime += dt;
                Input.BeginFrame();
                SceneManager.ProcessAsync();
                World.StartPass();
                double step = Time.fixedDeltaTime;
                while (Time.s_fixedTime + step <= Time.s_time + 1e-7)
                {
                    Time.s_fixedTime += step;
                    Time.s_inFixedStep = true;
                    try
                    {
                        World.UpdatePass("FixedUpdate");
                    }
                    finally
                    {
                        Time.s_inFixedStep = false;
                    }
                }
                World.UpdatePass("Update");
                Coroutines.ResumeAfterUpdate();
                World.UpdatePass("LateUpdate");
                Coroutines.ResumeEndOfFrame();
                World.ProcessDestroys();
                SceneManager.ProcessPendingLoads();
                if (s_quitRequested && !s_quitSent)
                {
                    s_quitSent = true;
                    World.SendQuit();
                }
            }
            finally
            {
                s_inFrame = false;
            }
        }

        // The names of the loaded scenes, in load order (objects kept by DontDestroyOnLoad are in none of them).
        public static string[] LoadedScenes { get { return SceneManager.LoadedSceneNames(); } }

        // The scene a GameObject belongs to: "DontDestroyOnLoad" for kept objects, null for destroyed ones.
        public static string SceneOf(GameObject gameObject)
        {
            return Object.IsNull(gameObject) ? null : gameObject.RootScene.m_name;
        }

        // The whole world back to new: objects (no messages), scenes and their registry, time, input, settings.
        public static void Reset()
        {
            World.Clear();
            Coroutines.Clear();
            SceneManager.Clear();
            Time.Clear();
            Input.Clear();
            Application.Clear();
            Random.Clear();
            s_inFrame = false;
            s_quitRequested = false;
            s_quitSent = false;
            Action h = OnReset;
            if (h != null)
            {
                h();
            }
        }
    }
}
