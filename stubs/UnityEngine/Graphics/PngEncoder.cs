// Stands in for Unity's PNG encoding (Texture2D.EncodeToPNG): signature, IHDR, zlib IDAT, IEND.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class PngEncoder
    {
        static readonly uint[] s_crcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        internal static uint Crc32(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                c = s_crcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            }
            return c ^ 0xFFFFFFFFu;
        }

        /// <summary>RGBA32 pixels, top row first, to a PNG of colour type 6, 8 bits, no filter.</summary>
        internal static byte[] Encode(byte[] rgba, int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            byte[] ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, (uint)width);
            WriteBigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8;    // bit depth
            ihdr[9] = 6;    // colour type: RGBA
            ihdr[10] = 0;   // deflate
            ihdr[11] = 0;   // adaptive filtering
            ihdr[12] = 0;   // no interlace
            WriteChunk(png, "IHDR", ihdr);

            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                int stride = width * 4;
                byte[] filter = new byte[1];
                for (int y = 0; y < height; y++)
                {
                    z.Write(filter, 0, 1);
                    z.Write(rgba, y * stride, stride);
                }
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[4];
            WriteBigEndian(head, 0, (uint)data.Length);
            s.Write(head, 0, 4);
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
            Buffer.BlockCopy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(body, 0, body.Length));
            s.Write(crc, 0, 4);
        }

        static void WriteBigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }
    }
}
