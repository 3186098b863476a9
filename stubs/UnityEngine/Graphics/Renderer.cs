// Stands in for Unity's Renderer and MeshRenderer: a component holding a material, drawing nothing.

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;
        Material m_sharedMaterial;
        // Not copied by Instantiate: a copy makes its own material on first use, as in Unity.
        [System.NonSerialized] bool m_ownsMaterial;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_sharedMaterial; }
            set
            {
                m_sharedMaterial = value;
                m_ownsMaterial = false;
            }
        }

        /// <summary>
        /// As Unity: the first read makes this renderer its own copy of the shared material (or a
        /// new one when it has none), so changes do not reach other renderers.
        /// </summary>
        public Material material
        {
            get
            {
                if (!m_ownsMaterial || m_sharedMaterial == null)
                {
                    m_sharedMaterial = m_sharedMaterial != null ? new Material(m_sharedMaterial) : new Material(Shader.Find("Standard"));
                    m_ownsMaterial = true;
                }
                return m_sharedMaterial;
            }
            set
            {
                m_sharedMaterial = value;
                m_ownsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
