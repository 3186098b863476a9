/*
 * Base for camera image effects: Start disables the component when image effects or the shader are
 * unavailable, and subclasses render through a lazily built material.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class FilterBehavior : MonoBehaviour
{
    public Shader shader;
    Material _Material;

    protected virtual void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!shader || !shader.isSupported)
            enabled = false;
    }

    protected Material material
    {
        get
        {
            // Built from shader and kept out of scene and save; OnDisable destroys it, and the
            // next read rebuilds it.
            if (_Material == null)
            {
                _Material = new Material(shader);
                _Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return _Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (_Material)
        {
            DestroyImmediate(_Material);
        }
    }
}
