// Stands in for Unity's Camera: a component that renders nothing; Camera.main finds the main one.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        RenderTexture m_targetTexture;

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera" or named "Main Camera";
        /// null when there is none (so a disabled main camera is no longer main).
        /// </summary>
        public static Camera main
        {
            get
            {
                Object[] cameras = Object.FindObjectsOfType(typeof(Camera));
                foreach (Object o in cameras)
                {
                    Camera c = (Camera)o;
                    if (c.enabled && (c.gameObject.tag == "MainCamera" || c.gameObject.name == "Main Camera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public RenderTexture targetTexture { get { return m_targetTexture; } set { m_targetTexture = value; } }
    }
}
