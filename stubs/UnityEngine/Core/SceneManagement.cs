// Stands in for Unity's scene management: scenes are built by builders the host registers by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_done;
        internal bool m_allowSceneActivation = true;
        internal string m_sceneName;
        internal SceneManagement.LoadSceneMode m_mode;
        internal SceneManagement.SceneData m_unload;

        internal AsyncOperation() { }

        public bool isDone { get { return m_done; } }
        // Loading stops at 0.9 until activation is allowed, then jumps to 1 once done.
        public float progress { get { return m_progress; } }
        public bool allowSceneActivation { get { return m_allowSceneActivation; } set { m_allowSceneActivation = value; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        internal string m_name;
        internal bool m_loaded = true;
        internal SceneData(string name) { m_name = name; }
        public override string ToString() { return m_name; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_registry = new Dictionary<string, Action>();
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_pendingLoads = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<AsyncOperation> s_async = new List<AsyncOperation>();
        static SceneData s_active;
        static SceneData s_dontDestroy;
        static SceneData s_building;
        static bool s_initHooksRun;

        internal static void Register(string name, Action build) { s_registry[name] = build; }

        internal static SceneData DontDestroyScene
        {
            get
            {
                if (s_dontDestroy == null)
                {
                    s_dontDestroy = new SceneData("DontDestroyOnLoad");
                }
                return s_dontDestroy;
            }
        }

        // New objects go to the scene being built, else the active one (an untitled scene if none is loaded).
        internal static SceneData SceneForNewObject()
        {
            if (s_building != null)
            {
                return s_building;
            }
            if (s_active == null)
            {
                s_active = new SceneData("Untitled");
                s_loaded.Add(s_active);
            }
            return s_active;
        }

        internal static string[] LoadedSceneNames()
        {
            List<string> names = new List<string>();
            foreach (SceneData s in s_loaded)
            {
                names.Add(s.m_name);
            }
            return names.ToArray();
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!CheckRegistered(sceneName))
            {
                return;
            }
            // Inside a frame the load happens at its end, as Unity loads on the next frame.
            if (PlayerLoop.InFrame)
            {
                s_pendingLoads.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
            }
            else
            {
                Load(sceneName, mode);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!CheckRegistered(sceneName))
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.m_sceneName = sceneName;
            op.m_mode = mode;
            s_async.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData scene = null;
            foreach (SceneData s in s_loaded)
            {
                if (s.m_name == sceneName)
                {
                    scene = s;
                    break;
                }
            }
            if (scene == null || s_loaded.Count < 2)
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.m_unload = scene;
            s_async.Add(op);
            return op;
        }

        static bool CheckRegistered(string sceneName)
        {
            // Only an exact registered name passes here, whereas Unity also accepts a scene's
            // path.
            if (sceneName != null && s_registry.ContainsKey(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        // At the start of each frame: the first queued operation moves one step (they run one after another).
        internal static void ProcessAsync()
        {
            if (s_async.Count == 0)
            {
                return;
            }
            AsyncOperation op = s_async[0];
            if (op.m_unload != null)
            {
                Unload(op.m_unload);
                Complete(op);
                return;
            }
            if (op.m_progress < 0.9f)
            {
                // In this stub, progress rises by a fixed 0.3 each frame (0.3, 0.6, then 0.9)
                // whatever the scene is, whereas Unity reports how far the loading has actually
                // got.
                op.m_progress = Math.Min(0.9f, op.m_progress + 0.3f);
                return;
            }
            if (op.m_allowSceneActivation)
            {
                Load(op.m_sceneName, op.m_mode);
                Complete(op);
            }
        }

        static void Complete(AsyncOperation op)
        {
            s_async.Remove(op);
            op.m_progress = 1f;
            op.m_done = true;
        }

        internal static void ProcessPendingLoads()
        {
            while (s_pendingLoads.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> load = s_pendingLoads[0];
                s_pendingLoads.RemoveAt(0);
                Load(load.Key, load.Value);
            }
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in s_loaded.ToArray())
                {
                    Unload(s);
                }
            }
            bool first = !s_initHooksRun;
            s_initHooksRun = true;
            if (first)
            {
                RunInitHooks(RuntimeInitializeLoadType.BeforeSceneLoad);
            }
            SceneData scene = new SceneData(sceneName);
            s_loaded.Add(scene);
            if (mode == LoadSceneMode.Single || s_active == null)
            {
                s_active = scene;
            }
            SceneData previous = s_building;
            s_building = scene;
            World.BeginBuild();
            try
            {
                s_registry[sceneName]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                World.EndBuild();
                s_building = previous;
            }
            if (first)
            {
                RunInitHooks(RuntimeInitializeLoadType.AfterSceneLoad);
            }
        }

        static void Unload(SceneData scene)
        {
            World.DestroyScene(scene);
            scene.m_loaded = false;
            s_loaded.Remove(scene);
            if (s_active == scene)
            {
                s_active = s_loaded.Count > 0 ? s_loaded[0] : null;
            }
        }

        // Unity calls the [RuntimeInitializeOnLoadMethod] methods around the first scene load.
        static void RunInitHooks(RuntimeInitializeLoadType when)
        {
            // Only BeforeSceneLoad and AfterSceneLoad are ever passed here, so methods marked with
            // any other load type that Unity defines are never called by this stub.
            foreach (Assembly a in ScriptAssemblies())
            {
                foreach (MethodInfo m in InitHooks(a))
                {
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == when)
                    {
                        Messages.Invoke(null, m, null);
                    }
                }
            }
        }

        static readonly Dictionary<Assembly, List<MethodInfo>> s_hooks = new Dictionary<Assembly, List<MethodInfo>>();

        static List<MethodInfo> InitHooks(Assembly a)
        {
            List<MethodInfo> list;
            if (s_hooks.TryGetValue(a, out list))
            {
                return list;
            }
            list = new List<MethodInfo>();
            Type[] types;
            try
            {
                types = a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, t => t != null);
            }
            foreach (Type t in types)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false) && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
                    {
                        list.Add(m);
                    }
                }
            }
            s_hooks[a] = list;
            return list;
        }

        // The loaded assemblies that reference this one, and the ones they reference.
        static List<Assembly> ScriptAssemblies()
        {
            string me = typeof(Object).Assembly.GetName().Name;
            Dictionary<string, Assembly> seen = new Dictionary<string, Assembly>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            List<Assembly> result = new List<Assembly>();
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                string n = a.GetName().Name;
                if (seen.ContainsKey(n) || IsFramework(n))
                {
                    continue;
                }
                seen[n] = a;
                bool refs = false;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    if (r.Name == me)
                    {
                        refs = true;
                    }
                    else if (!seen.ContainsKey(r.Name) && !IsFramework(r.Name))
                    {
                        try
                        {
                            queue.Enqueue(Assembly.Load(r));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                if (refs)
                {
                    result.Add(a);
                }
            }
            return result;
        }

        static bool IsFramework(string n)
        {
            return n == "mscorlib" || n == "netstandard" || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n.StartsWith("testhost");
        }

        internal static void Clear()
        {
            s_registry.Clear();
            s_loaded.Clear();
            s_pendingLoads.Clear();
            s_async.Clear();
            s_active = null;
            s_dontDestroy = null;
            s_building = null;
            s_initHooksRun = false;
        }
    }
}
