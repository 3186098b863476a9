// Stands in for Unity's GameObject: active state, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal SceneData m_scene;
        [NonSerialized] internal long m_order;
        [NonSerialized] internal bool m_building;
        [NonSerialized] internal bool m_dying;
        internal bool m_active = true;
        internal string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_gameObject = this;
            m_transform = t;
            m_components.Add(t);
            World.Register(this);
            if (components != null)
            {
                foreach (Type c in components)
                {
                    if (c != typeof(RectTransform) && c != typeof(Transform))
                    {
                        AddComponent(c);
                    }
                }
            }
        }

        // Used by Instantiate: no transform, no registration yet.
        internal GameObject(bool bare) { }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is kept as the tag here, and null becomes "Untagged". Unity throws a
        /// UnityException for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_active)
                    {
                        return false;
                    }
                }
                return !m_destroyed;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed GameObject makes this a silent no-op here. In Unity, using a destroyed
            // GameObject throws a MissingReferenceException. AddComponent and SendMessage below
            // likewise just return on a destroyed object.
            if (m_active == value || m_destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_active = value;
            if (wasActive != activeInHierarchy)
            {
                World.Refresh(this);
            }
        }

        internal SceneData RootScene
        {
            get
            {
                Transform t = m_transform;
                while ((object)t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t.m_gameObject.m_scene;
            }
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (m_destroyed || componentType == null)
            {
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                if (m_transform is RectTransform)
                {
                    return null;
                }
                return m_transform.ReplaceWithRect();
            }
            if (componentType == typeof(Transform) || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType.Name);
                return null;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            World.RegisterComponent(c);
            World.Refresh(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), list, false, false);
            return list.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(this, type, list, false, false);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(this, type, list, true, includeInactive, true);
            return list.Count > 0 ? list[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), list, true, includeInactive);
            return list.ToArray();
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; (object)t != null; t = t.m_parent)
            {
                if (t.m_gameObject.activeInHierarchy)
                {
                    Component c = t.m_gameObject.GetComponent(type);
                    if ((object)c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        static bool Collect<T>(GameObject go, Type type, List<T> list, bool children, bool includeInactive, bool firstOnly = false)
        {
            if (children && !includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    list.Add((T)(object)c);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            if (children)
            {
                foreach (Transform child in go.m_transform.m_children.ToArray())
                {
                    if (Collect(child.m_gameObject, type, list, true, includeInactive, firstOnly) && firstOnly)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (m_destroyed || !activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo m = Messages.FindForSend(c.GetType(), methodName, value);
                if (m != null)
                {
                    received = true;
                    object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                    Messages.Invoke(c, m, args);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject go in World.LiveObjects())
                {
                    if (go.activeInHierarchy && go.name == parts[parts.Length - 1] && MatchesPath(go.m_transform, parts, rooted))
                    {
                        return go;
                    }
                }
                return null;
            }
            foreach (GameObject go in World.LiveObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        static bool MatchesPath(Transform t, string[] parts, bool rooted)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if ((object)t == null || t.m_gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.m_parent;
            }
            return !rooted || (object)t == null;
        }
    }
}
