// Stands in for Unity's Texture, Texture2D and RenderTexture: pixels kept in memory, no GPU.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    /// <summary>
    /// Every texture keeps its pixels as RGBA32 (4 bytes a pixel, whatever the declared format),
    /// rows stored top row first: the order the engine stand-in draws in and a PNG is written in.
    /// Unity's pixel coordinates (ReadPixels) have their origin at the bottom left, so pixel y
    /// lives in stored row height - 1 - y.
    /// </summary>
    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;
        internal byte[] m_pixels;
        FilterMode m_filterMode = FilterMode.Bilinear;

        protected Texture()
        {
        }

        internal void Allocate(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture has out of range width / height");
            }
            m_width = width;
            m_height = height;
            m_pixels = new byte[width * height * 4];
        }

        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
        public FilterMode filterMode { get { return m_filterMode; } set { m_filterMode = value; } }

        /// <summary>The RGBA32 pixel memory, top row first (for the stand-in and the host).</summary>
        public byte[] rawPixels { get { return m_pixels; } }

        /// <summary>Nearest-neighbour copy of the whole of src scaled onto the whole of dst.</summary>
        internal static void CopyScaled(Texture src, Texture dst)
        {
            int sw = src.m_width;
            int sh = src.m_height;
            int dw = dst.m_width;
            int dh = dst.m_height;
            byte[] s = src.m_pixels;
            byte[] d = dst.m_pixels;
            if (sw == dw && sh == dh)
            {
                Buffer.BlockCopy(s, 0, d, 0, d.Length);
                return;
            }
            for (int y = 0; y < dh; y++)
            {
                int sy = (int)((y + 0.5) * sh / dh);
                for (int x = 0; x < dw; x++)
                {
                    int sx = (int)((x + 0.5) * sw / dw);
                    Buffer.BlockCopy(s, (sy * sw + sx) * 4, d, (y * dw + x) * 4, 4);
                }
            }
        }
    }

    public class Texture2D : Texture
    {
        TextureFormat m_format;
        [NonSerialized] GCHandle m_pin;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Allocate(width, height);
            m_format = textureFormat;
            name = string.Empty;
        }

        ~Texture2D()
        {
            if (m_pin.IsAllocated)
            {
                m_pin.Free();
            }
        }

        /// <summary>
        /// The address of the pixel memory, pinned for the texture's life: the native engine draws
        /// RGBA32 pixels there, top row first.
        /// </summary>
        public IntPtr GetNativeTexturePtr()
        {
            if (!m_pin.IsAllocated)
            {
                m_pin = GCHandle.Alloc(m_pixels, GCHandleType.Pinned);
            }
            return m_pin.AddrOfPinnedObject();
        }

        /// <summary>Nothing to upload: the pixels are already where they are read from.</summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Raw data in the texture's declared format, rows in stored order; ARGB32 and RGB24 are
        /// turned into the RGBA32 kept in memory.
        /// </summary>
        public void LoadRawTextureData(IntPtr data, int size)
        {
            if (data == IntPtr.Zero)
            {
                throw new ArgumentException("LoadRawTextureData: data is null");
            }
            byte[] bytes = new byte[size];
            Marshal.Copy(data, bytes, 0, size);
            LoadRaw(bytes);
        }

        void LoadRaw(byte[] data)
        {
            int count = m_width * m_height;
            int bpp = m_format == TextureFormat.RGB24 ? 3 : 4;
            if (data == null || data.Length < count * bpp)
            {
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            for (int i = 0; i < count; i++)
            {
                int s = i * bpp;
                int d = i * 4;
                switch (m_format)
                {
                    case TextureFormat.ARGB32:
                        m_pixels[d] = data[s + 1];
                        m_pixels[d + 1] = data[s + 2];
                        m_pixels[d + 2] = data[s + 3];
                        m_pixels[d + 3] = data[s];
                        break;
                    case TextureFormat.RGB24:
                        m_pixels[d] = data[s];
                        m_pixels[d + 1] = data[s + 1];
                        m_pixels[d + 2] = data[s + 2];
                        m_pixels[d + 3] = 255;
                        break;
                    default:
                        m_pixels[d] = data[s];
                        m_pixels[d + 1] = data[s + 1];
                        m_pixels[d + 2] = data[s + 2];
                        m_pixels[d + 3] = data[s + 3];
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the source rectangle of what is being rendered into this texture at (destX,
        /// destY); both in Unity's bottom-left coordinates. The source is RenderTexture.active if
        /// set, else the screen (see Graphics.CaptureScreen). Parts outside either are skipped.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture from = RenderTexture.active;
            if (from == null)
            {
                from = Graphics.CaptureScreen();
            }
            int sx0 = (int)source.x;
            int sy0 = (int)source.y;
            int w = (int)source.width;
            int h = (int)source.height;
            for (int j = 0; j < h; j++)
            {
                int sy = sy0 + j;
                int dy = destY + j;
                if (sy < 0 || sy >= from.m_height || dy < 0 || dy >= m_height)
                {
                    continue;
                }
                int srow = from.m_height - 1 - sy;
                int drow = m_height - 1 - dy;
                for (int i = 0; i < w; i++)
                {
                    int sx = sx0 + i;
                    int dx = destX + i;
                    if (sx < 0 || sx >= from.m_width || dx < 0 || dx >= m_width)
                    {
                        continue;
                    }
                    Buffer.BlockCopy(from.m_pixels, (srow * from.m_width + sx) * 4, m_pixels, (drow * m_width + dx) * 4, 4);
                }
            }
            if (m_format == TextureFormat.RGB24)
            {
                for (int i = 3; i < m_pixels.Length; i += 4)
                {
                    m_pixels[i] = 255;
                }
            }
        }

        /// <summary>A real PNG of the pixels: RGBA, 8 bits a channel, top row first.</summary>
        public byte[] EncodeToPNG()
        {
            return PngEncoder.Encode(m_pixels, m_width, m_height);
        }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture s_active;

        static RenderTexture()
        {
            PlayerLoop.OnReset += () => s_active = null;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            Allocate(width, height);
            name = string.Empty;
        }

        /// <summary>Where ReadPixels reads from when set; null means the screen.</summary>
        public static RenderTexture active { get { return s_active; } set { s_active = value; } }
    }
}
