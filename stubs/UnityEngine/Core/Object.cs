// Stands in for Unity's UnityEngine.Object: names, destroyed-is-null semantics, Destroy, Instantiate, FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        HideInInspector = 2, HideAndDontSave = 61
    }

    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] internal bool m_destroyPending;
        string m_name = "";
        HideFlags m_hideFlags;

        public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
        public HideFlags hideFlags { get { return m_hideFlags; } set { m_hideFlags = value; } }

        internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn)
            {
                return xn && yn;
            }
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            Object o = other as Object;
            return (object)o != null && this == o;
        }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- destruction ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            World.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            World.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if ((object)go == null)
            {
                return;
            }
            if ((object)go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        // ---- instantiation ----
        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Instantiate(original, parent, worldPositionStays); }

        // ---- finding ----
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = World.FindActive(type, 1);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])World.FindActive(typeof(T), int.MaxValue);
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            return World.FindActive(type, int.MaxValue);
        }
    }
}
