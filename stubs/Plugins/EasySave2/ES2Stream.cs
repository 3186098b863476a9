// Replacement for the Easy Save 2 package: only the members the game's scripts call.
using System.IO;

/// <summary>
/// The memory a writer saves into. It holds nothing until the writer's Save.
/// </summary>
public class ES2Stream
{
    private readonly MemoryStream m_memory = new MemoryStream();

    internal void Replace(byte[] data)
    {
        m_memory.SetLength(0);
        m_memory.Write(data, 0, data.Length);
    }

    /// <summary>
    /// A copy of every byte saved so far.
    /// </summary>
    public byte[] ReadAllBytes()
    {
        return m_memory.ToArray();
    }
}
