// Stands in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal long m_order;
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_enableSent;
        [NonSerialized] internal bool m_started;

        /// <summary>
        /// On a destroyed component these still return the old GameObject and Transform here; Unity
        /// throws MissingReferenceException when a destroyed component is used.
        /// </summary>
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return (object)m_gameObject == null ? null : m_gameObject.m_transform; } }
        public override string name
        {
            get { return (object)m_gameObject == null ? "" : m_gameObject.name; }
            set { if ((object)m_gameObject != null) { m_gameObject.name = value; } }
        }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        // Behaviours are enabled through Behaviour.enabled; other components always are.
        internal virtual bool IsEnabledSelf { get { return true; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type, false); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return m_gameObject.GetComponentInParent(type); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        /// <summary>
        /// The getter and setter both work on a destroyed behaviour here, and the setter only skips
        /// World.Refresh; Unity throws MissingReferenceException for either.
        /// </summary>
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (!m_destroyed && (object)m_gameObject != null)
                {
                    World.Refresh(this);
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && (object)m_gameObject != null && m_gameObject.activeInHierarchy; } }
        internal override bool IsEnabledSelf { get { return m_enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_destroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = Messages.FindForSend(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (m_destroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
            return Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_methodName == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }
}
