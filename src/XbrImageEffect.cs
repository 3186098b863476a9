/*
 * Copies a texture into a render texture through a material built from a hidden shader in Awake
 * and destroyed with the component.
 */
using UnityEngine;

public class XbrImageEffect : MonoBehaviour
{
    public Shader m_xbrShader;
    public Material m_material;

    public void Awake()
    {
        m_xbrShader = Shader.Find("Hidden/XbrImageEffect");
        m_material = new Material(m_xbrShader);
    }

    void OnDestroy()
    {
        Destroy(m_material);
    }

    public void renderImage(Texture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, m_material);
    }
}
