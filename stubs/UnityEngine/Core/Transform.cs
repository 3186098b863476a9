// Stands in for Unity's Transform and RectTransform: hierarchy, local/world position (no rotation), scale, UI anchors.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while ((object)t.m_parent != null) { t = t.m_parent; } return t; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            }
            return m_children[index];
        }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public int GetSiblingIndex()
        {
            if ((object)m_parent != null)
            {
                return m_parent.m_children.IndexOf(this);
            }
            int i = 0;
            SceneManagement.SceneData scene = m_gameObject.m_scene;
            foreach (GameObject go in World.LiveObjects())
            {
                if ((object)go == m_gameObject)
                {
                    return i;
                }
                if ((object)go.m_transform.m_parent == null && go.m_scene == scene)
                {
                    i++;
                }
            }
            return i;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.m_children)
                {
                    if (c.m_gameObject.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if ((object)found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // A destroyed transform silently ignores SetParent in this stub, whereas in Unity a
            // call on a destroyed object throws MissingReferenceException.
            if (m_destroyed || (object)p == (object)m_parent)
            {
                return;
            }
            for (Transform a = p; (object)a != null; a = a.m_parent)
            {
                if ((object)a == this)
                {
                    Debug.LogError("Cannot make a transform a child of itself or of its children.");
                    return;
                }
            }
            Vector3 world = position, lossy = lossyScale;
            bool wasActive = m_gameObject.activeInHierarchy;
            if ((object)m_parent != null)
            {
                m_gameObject.m_scene = m_gameObject.RootScene;
                m_parent.m_children.Remove(this);
            }
            m_parent = p;
            if ((object)p != null)
            {
                p.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(lossy.x, ps.x), Div(lossy.y, ps.y), Div(lossy.z, ps.z));
            }
            if (wasActive != m_gameObject.activeInHierarchy)
            {
                World.Refresh(m_gameObject);
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_localScale;
                for (Transform t = m_parent; (object)t != null; t = t.m_parent)
                {
                    s = new Vector3(s.x * t.m_localScale.x, s.y * t.m_localScale.y, s.z * t.m_localScale.z);
                }
                return s;
            }
        }
        // World position: the parent's position plus the local position scaled by the parent's scale (no rotation).
        public Vector3 position
        {
            get
            {
                if ((object)m_parent == null)
                {
                    return m_localPosition;
                }
                Vector3 pp = m_parent.position, ps = m_parent.lossyScale;
                return new Vector3(pp.x + m_localPosition.x * ps.x, pp.y + m_localPosition.y * ps.y, pp.z + m_localPosition.z * ps.z);
            }
            set
            {
                if ((object)m_parent == null)
                {
                    m_localPosition = value;
                    return;
                }
                Vector3 pp = m_parent.position, ps = m_parent.lossyScale;
                m_localPosition = new Vector3(Div(value.x - pp.x, ps.x), Div(value.y - pp.y, ps.y), Div(value.z - pp.z, ps.z));
            }
        }

        // AddComponent<RectTransform> on a GameObject replaces its Transform, as Unity does.
        internal RectTransform ReplaceWithRect()
        {
            RectTransform r = new RectTransform();
            r.m_gameObject = m_gameObject;
            r.m_parent = m_parent;
            r.m_children = m_children;
            r.m_localPosition = m_localPosition;
            r.m_localScale = m_localScale;
            foreach (Transform c in m_children)
            {
                c.m_parent = r;
            }
            if ((object)m_parent != null)
            {
                m_parent.m_children[m_parent.m_children.IndexOf(this)] = r;
            }
            m_gameObject.m_components[m_gameObject.m_components.IndexOf(this)] = r;
            m_gameObject.m_transform = r;
            m_children = new List<Transform>();
            m_parent = null;
            m_destroyed = true;
            World.RegisterComponent(r);
            return r;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>
        /// The anchors and pivot here only shape the offsets and never move the object, whereas in
        /// Unity they and the parent's rect add an anchor reference point to the local position.
        /// </summary>
        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        // The anchored position is kept as the x and y of the local position.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }
        public Vector2 offsetMin
        {
            get { Vector2 a = anchoredPosition; return new Vector2(a.x - m_sizeDelta.x * m_pivot.x, a.y - m_sizeDelta.y * m_pivot.y); }
            set
            {
                Vector2 d = value - offsetMin;
                m_sizeDelta = m_sizeDelta - d;
                anchoredPosition = anchoredPosition + new Vector2(d.x * (1f - m_pivot.x), d.y * (1f - m_pivot.y));
            }
        }
        public Vector2 offsetMax
        {
            get { Vector2 a = anchoredPosition; return new Vector2(a.x + m_sizeDelta.x * (1f - m_pivot.x), a.y + m_sizeDelta.y * (1f - m_pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                m_sizeDelta = m_sizeDelta + d;
                anchoredPosition = anchoredPosition + new Vector2(d.x * m_pivot.x, d.y * m_pivot.y);
            }
        }
    }
}
