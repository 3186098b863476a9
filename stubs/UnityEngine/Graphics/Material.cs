// Stands in for Unity's Material and Shader: named shaders and the material fields the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        static Shader()
        {
            PlayerLoop.OnReset += () => s_shaders.Clear();
        }

        Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>No shader files here: every name is found, the same object for the same name.</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (!s_shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader(name);
                s_shaders[name] = shader;
            }
            return shader;
        }

        /// <summary>Nothing is drawn, so every shader runs.</summary>
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        Shader m_shader;
        Texture m_mainTexture;
        Color m_color = Color.white;

        public Material(Shader shader)
        {
            m_shader = shader;
            name = string.Empty;
        }

        public Material(Material source)
        {
            m_shader = source.m_shader;
            m_mainTexture = source.m_mainTexture;
            m_color = source.m_color;
            name = source.name;
        }

        public Shader shader { get { return m_shader; } set { m_shader = value; } }
        public Texture mainTexture { get { return m_mainTexture; } set { m_mainTexture = value; } }
        public Color color { get { return m_color; } set { m_color = value; } }
    }
}
