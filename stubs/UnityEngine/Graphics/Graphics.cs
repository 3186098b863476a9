// Stands in for Unity's Graphics and GL: scaled copies between textures, the screen image, plug-in events.
using System;

namespace UnityEngine
{
    public static class Graphics
    {
        static Renderer s_screenRenderer;
        static Texture2D s_screen;

        static Graphics()
        {
            PlayerLoop.OnReset += () =>
            {
                s_screenRenderer = null;
                s_screen = null;
            };
        }

        /// <summary>
        /// The host may name the renderer whose texture is the screen. Left null, the screen is the
        /// last enabled Renderer found among the active objects (Object.FindObjectsOfType order)
        /// whose material has a main texture: the Movie scene's Quad, then the renderer on the
        /// engine's object, whose texture the engine draws into.
        /// </summary>
        public static Renderer screenRenderer { get { return s_screenRenderer; } set { s_screenRenderer = value; } }

        /// <summary>The texture shown on the screen now, or null (a black screen).</summary>
        public static Texture ScreenImage
        {
            get
            {
                Renderer chosen = null;
                if (s_screenRenderer != null && s_screenRenderer.enabled && s_screenRenderer.gameObject.activeInHierarchy)
                {
                    chosen = s_screenRenderer;
                }
                else
                {
                    Object[] renderers = Object.FindObjectsOfType(typeof(Renderer));
                    for (int i = renderers.Length - 1; i >= 0 && chosen == null; i--)
                    {
                        Renderer r = (Renderer)renderers[i];
                        if (r.enabled && r.sharedMaterial != null && r.sharedMaterial.mainTexture != null)
                        {
                            chosen = r;
                        }
                    }
                }
                if (chosen == null || chosen.sharedMaterial == null || chosen.sharedMaterial.mainTexture == null)
                {
                    return null;
                }
                return chosen.sharedMaterial.mainTexture;
            }
        }

        /// <summary>
        /// The screen as it is now: Screen.width x Screen.height, ScreenImage scaled to fill it
        /// (nearest), black when there is none. ReadPixels reads from it.
        /// </summary>
        public static Texture2D CaptureScreen()
        {
            int w = Math.Max(1, Screen.width);
            int h = Math.Max(1, Screen.height);
            if (s_screen == null || s_screen.width != w || s_screen.height != h)
            {
                s_screen = new Texture2D(w, h, TextureFormat.RGBA32, false);
                s_screen.name = "Screen";
            }
            Texture image = ScreenImage;
            if (image != null)
            {
                Texture.CopyScaled(image, s_screen);
            }
            else
            {
                byte[] p = s_screen.rawPixels;
                Array.Clear(p, 0, p.Length);
                for (int i = 3; i < p.Length; i += 4)
                {
                    p[i] = 255;
                }
            }
            return s_screen;
        }

        /// <summary>
        /// Copies source onto dest, scaled (nearest). No shaders run here, so the material is not
        /// applied. A null dest (the screen in Unity) draws nothing.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (source == null || dest == null)
            {
                return;
            }
            Texture.CopyScaled(source, dest);
        }
    }

    public static class GL
    {
        /// <summary>Calls the native function at callback with eventID, on this thread, at once.</summary>
        public static unsafe void IssuePluginEvent(IntPtr callback, int eventID)
        {
            if (callback == IntPtr.Zero)
            {
                Debug.LogError("GL.IssuePluginEvent: null callback");
                return;
            }
            ((delegate* unmanaged[Cdecl]<int, void>)callback)(eventID);
        }
    }
}
