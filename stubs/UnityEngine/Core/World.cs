// Stands in for Unity's native object registry: the live objects, the messages (found by reflection) and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        static long s_nextOrder;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
        static int s_buildDepth;
        static List<GameObject> s_built = new List<GameObject>();

        internal static IEnumerable<GameObject> LiveObjects() { return s_objects.ToArray(); }

        internal static void Register(GameObject go)
        {
            go.m_order = s_nextOrder++;
            go.m_scene = SceneManager.SceneForNewObject();
            s_objects.Add(go);
            if (s_buildDepth > 0)
            {
                go.m_building = true;
                s_built.Add(go);
            }
        }

        internal static void RegisterComponent(Component c)
        {
            c.m_order = s_nextOrder++;
            s_components.Add(c);
        }

        // ---- building: objects made by a scene builder or Instantiate get their messages once all is wired ----
        internal static void BeginBuild() { s_buildDepth++; }
        internal static void EndBuild()
        {
            if (--s_buildDepth > 0)
            {
                return;
            }
            List<GameObject> built = s_built;
            s_built = new List<GameObject>();
            foreach (GameObject go in built)
            {
                go.m_building = false;
            }
            foreach (GameObject go in built)
            {
                if (!go.m_destroyed)
                {
                    RefreshOwn(go);
                }
            }
        }
        internal static bool Building { get { return s_buildDepth > 0; } }

        // ---- activation: Awake, OnEnable, OnDisable ----
        internal static void Refresh(GameObject go)
        {
            RefreshOwn(go);
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (!child.m_destroyed)
                {
                    Refresh(child.m_gameObject);
                }
            }
        }

        static void RefreshOwn(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Refresh(c);
            }
        }

        internal static void Refresh(Component c)
        {
            GameObject go = c.m_gameObject;
            if (c.m_destroyed || go.m_destroyed || go.m_building || go.m_dying)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !c.m_awoken)
            {
                c.m_awoken = true;
                Messages.Send(c, "Awake");
                if (c.m_destroyed || go.m_destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool want = active && c.IsEnabledSelf;
            if (want && !c.m_enableSent)
            {
                c.m_enableSent = true;
                Messages.Send(c, "OnEnable");
            }
            else if (!want && c.m_enableSent)
            {
                c.m_enableSent = false;
                Messages.Send(c, "OnDisable");
            }
            if (!active && c is MonoBehaviour)
            {
                Coroutines.Stop((MonoBehaviour)c, co => true);
            }
        }

        // ---- per-frame passes ----
        internal static void StartPass()
        {
            foreach (Component c in s_components.ToArray())
            {
                if (!c.m_destroyed && !c.m_started && c.m_enableSent && c.m_awoken)
                {
                    c.m_started = true;
                    object r = Messages.Send(c, "Start");
                    IEnumerator e = r as IEnumerator;
                    if (e != null && c is MonoBehaviour && !c.m_destroyed && c.m_gameObject.activeInHierarchy)
                    {
                        Coroutines.Start((MonoBehaviour)c, e, "Start");
                    }
                }
            }
        }

        internal static void UpdatePass(string message)
        {
            foreach (Component c in s_components.ToArray())
            {
                if (!c.m_destroyed && c.m_started && c.m_enableSent)
                {
                    Messages.Send(c, message);
                }
            }
        }

        internal static void SendQuit()
        {
            foreach (Component c in s_components.ToArray())
            {
                if (!c.m_destroyed && c is MonoBehaviour && c.m_gameObject.activeInHierarchy)
                {
                    Messages.Send(c, "OnApplicationQuit");
                }
            }
        }

        // ---- finding ----
        internal static Object[] FindActive(Type type, int max)
        {
            List<Object> found = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (GameObject go in s_objects)
                {
                    if (found.Count < max && go.activeInHierarchy)
                    {
                        found.Add(go);
                    }
                }
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                foreach (Component c in s_components)
                {
                    if (found.Count < max && !c.m_destroyed && type.IsInstanceOfType(c) && c.m_gameObject.activeInHierarchy)
                    {
                        found.Add(c);
                    }
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay <= 0f)
            {
                if (obj.m_destroyPending)
                {
                    return;
                }
                obj.m_destroyPending = true;
            }
            s_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_time + Math.Max(0f, delay)));
        }

        internal static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_pendingDestroy.Count; i++)
                {
                    if (s_pendingDestroy[i].Value <= Time.s_time + 1e-9)
                    {
                        due.Add(s_pendingDestroy[i].Key);
                        s_pendingDestroy.RemoveAt(i--);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if ((object)go != null)
            {
                DestroyGameObject(go);
            }
            else if ((object)comp != null)
            {
                // This branch has no Transform check, so a Transform is removed like any other
                // component, whereas Unity refuses to destroy a Transform and logs an error
                // instead.
                if (comp.m_enableSent)
                {
                    comp.m_enableSent = false;
                    Messages.Send(comp, "OnDisable");
                }
                if (comp.m_awoken)
                {
                    Messages.Send(comp, "OnDestroy");
                }
                Kill(comp);
                comp.m_gameObject.m_components.Remove(comp);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Messages.Send(obj, "OnDisable");
                }
                Messages.Send(obj, "OnDestroy");
                obj.m_destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            if (root.m_dying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(root, tree);
            foreach (GameObject g in tree)
            {
                g.m_dying = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!c.m_destroyed && c.m_enableSent)
                    {
                        c.m_enableSent = false;
                        Messages.Send(c, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (!c.m_destroyed && c.m_awoken)
                    {
                        Messages.Send(c, "OnDestroy");
                    }
                }
            }
            Transform parent = root.m_transform.m_parent;
            if ((object)parent != null)
            {
                parent.m_children.Remove(root.m_transform);
                root.m_transform.m_parent = null;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components)
                {
                    Kill(c);
                }
                g.m_destroyed = true;
                s_objects.Remove(g);
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                Collect(child.m_gameObject, tree);
            }
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour)
            {
                Coroutines.Stop((MonoBehaviour)c, co => true);
            }
            c.m_destroyed = true;
            s_components.Remove(c);
        }

        // Destroys the root objects of a scene (with messages), as unloading does.
        internal static void DestroyScene(SceneData scene)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && (object)go.m_transform.m_parent == null && go.m_scene == scene)
                {
                    DestroyNow(go);
                }
            }
        }

        internal static void Clear()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_components.Clear();
            s_pendingDestroy.Clear();
            s_built.Clear();
            s_buildDepth = 0;
            s_nextOrder = 0;
        }
    }

    // Finds and calls the messages Unity sends by name, whatever their access, walking the base types.
    internal static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (s_cache.TryGetValue(key, out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    break;
                }
            }
            s_cache[key] = m;
            return m;
        }

        internal static object Send(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            return m == null ? null : Invoke(target, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // SendMessage and StartCoroutine(string): a method of that name taking the value, or taking nothing.
        internal static MethodInfo FindForSend(Type type, string name, object value)
        {
            MethodInfo none = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        return m;
                    }
                    if (ps.Length == 1 && value == null && !ps[0].ParameterType.IsValueType && none == null)
                    {
                        none = m;
                    }
                    if (ps.Length == 0 && (none == null || none.GetParameters().Length > 0))
                    {
                        none = m;
                    }
                }
            }
            return none;
        }
    }
}
