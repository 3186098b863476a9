// Replacement for the Easy Save 2 package: only the members the game's scripts call.
using System;
using System.IO;
using System.Text;

/// <summary>
/// Values are written in order and only reach <see cref="stream"/> at <see cref="Save"/>, which
/// lays them out as ES2Format describes; a reader reads them back in the same order.
/// </summary>
public class ES2Writer : IDisposable
{
    private MemoryStream m_pending = new MemoryStream();
    private BinaryWriter m_values;
    private int m_count;
    private bool m_disposed;

    public ES2Stream stream { get; private set; }

    private ES2Writer()
    {
        m_values = new BinaryWriter(m_pending, Encoding.UTF8, true);
        stream = new ES2Stream();
    }

    public static ES2Writer Create(ES2Settings settings)
    {
        if (settings == null)
        {
            throw new ArgumentNullException("settings");
        }
        return new ES2Writer();
    }

    public void Write(int value)
    {
        Begin(ES2Format.TypeInt);
        m_values.Write(value);
    }

    public void Write(float value)
    {
        Begin(ES2Format.TypeFloat);
        m_values.Write(value);
    }

    public void Write(bool value)
    {
        Begin(ES2Format.TypeBool);
        m_values.Write(value);
    }

    public void Write(string value)
    {
        if (value == null)
        {
            Begin(ES2Format.TypeNullString);
            return;
        }
        Begin(ES2Format.TypeString);
        m_values.Write(value);
    }

    /// <summary>
    /// Puts the header and every value written so far into the stream; writing more and saving
    /// again replaces it with the longer content.
    /// </summary>
    public void Save()
    {
        CheckOpen();
        m_values.Flush();
        using (MemoryStream output = new MemoryStream())
        {
            using (BinaryWriter header = new BinaryWriter(output, Encoding.UTF8, true))
            {
                header.Write(ES2Format.Magic);
                header.Write(ES2Format.Version);
                header.Write(m_count);
            }
            m_pending.Position = 0;
            m_pending.CopyTo(output);
            m_pending.Position = m_pending.Length;
            stream.Replace(output.ToArray());
        }
    }

    public void Dispose()
    {
        if (m_disposed)
        {
            return;
        }
        m_disposed = true;
        m_values.Dispose();
        m_pending.Dispose();
    }

    private void Begin(byte type)
    {
        CheckOpen();
        m_values.Write(type);
        m_count++;
    }

    private void CheckOpen()
    {
        if (m_disposed)
        {
            throw new ObjectDisposedException("ES2Writer");
        }
    }
}
