// Replacement for the Easy Save 2 package: only the members the game's scripts call.
using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads back, in order, the values an ES2Writer saved. Asking for another type than the one
/// stored, or a buffer that is not ES2Format, throws InvalidDataException; reading past the last
/// value throws EndOfStreamException.
/// </summary>
public class ES2Reader : IDisposable
{
    private readonly BinaryReader m_reader;
    private readonly int m_count;
    private int m_read;

    private ES2Reader(byte[] data)
    {
        m_reader = new BinaryReader(new MemoryStream(data, false), Encoding.UTF8);
        try
        {
            byte[] magic = m_reader.ReadBytes(ES2Format.Magic.Length);
            for (int i = 0; i < ES2Format.Magic.Length; i++)
            {
                if (magic.Length != ES2Format.Magic.Length || magic[i] != ES2Format.Magic[i])
                {
                    throw new InvalidDataException("ES2Reader: the data is not Easy Save data");
                }
            }
            byte version = m_reader.ReadByte();
            if (version != ES2Format.Version)
            {
                throw new InvalidDataException("ES2Reader: unknown format version " + version);
            }
            m_count = m_reader.ReadInt32();
        }
        catch (EndOfStreamException)
        {
            throw new InvalidDataException("ES2Reader: the data is too short for its header");
        }
    }

    public static ES2Reader Create(byte[] bytes, ES2Settings settings)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException("bytes");
        }
        return new ES2Reader(bytes);
    }

    public T Read<T>()
    {
        if (m_read >= m_count)
        {
            throw new EndOfStreamException("ES2Reader: all " + m_count + " values were read");
        }
        byte type = m_reader.ReadByte();
        m_read++;
        object value;
        if (typeof(T) == typeof(int) && type == ES2Format.TypeInt)
        {
            value = m_reader.ReadInt32();
        }
        else if (typeof(T) == typeof(float) && type == ES2Format.TypeFloat)
        {
            value = m_reader.ReadSingle();
        }
        else if (typeof(T) == typeof(bool) && type == ES2Format.TypeBool)
        {
            value = m_reader.ReadBoolean();
        }
        else if (typeof(T) == typeof(string) && type == ES2Format.TypeString)
        {
            value = m_reader.ReadString();
        }
        else if (typeof(T) == typeof(string) && type == ES2Format.TypeNullString)
        {
            value = null;
        }
        else
        {
            throw new InvalidDataException("ES2Reader: value " + (m_read - 1) + " is " + ES2Format.TypeName(type) + ", not " + typeof(T).Name);
        }
        return (T)value;
    }

    public void Dispose()
    {
        m_reader.Dispose();
    }
}
