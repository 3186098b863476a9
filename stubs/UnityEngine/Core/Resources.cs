// Stands in for Unity's Resources and TextAsset: files read from the Resources folder beside the program.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes;

        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
        public string text { get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        // Resources/<path>.<any extension> beside the program; null when missing.
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Any type other than exactly TextAsset gives null in this stub, even Object itself,
            // whereas Unity also loads other kinds of asset.
            if (string.IsNullOrEmpty(path) || systemTypeInstance != typeof(TextAsset))
            {
                return null;
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(f));
                    asset.name = Path.GetFileName(full);
                    return asset;
                }
            }
            return null;
        }
    }
}
