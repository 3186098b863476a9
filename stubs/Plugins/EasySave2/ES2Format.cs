// Replacement for the Easy Save 2 package: the binary layout shared by ES2Writer and ES2Reader.

/// <summary>
/// Layout: the magic "ES2R", a version byte, the value count (int32, little-endian), then each
/// value as a type byte and its payload: int32 and float32 little-endian, bool one byte 0/1,
/// string a 7-bit encoded byte length then UTF-8; a null string is its own type byte with no payload.
/// </summary>
internal static class ES2Format
{
    public static readonly byte[] Magic = { (byte)'E', (byte)'S', (byte)'2', (byte)'R' };
    public const byte Version = 1;
    public const byte TypeInt = 1;
    public const byte TypeFloat = 2;
    public const byte TypeBool = 3;
    public const byte TypeString = 4;
    public const byte TypeNullString = 5;

    public static string TypeName(byte code)
    {
        switch (code)
        {
            case TypeInt: return "int";
            case TypeFloat: return "float";
            case TypeBool: return "bool";
            case TypeString: return "string";
            case TypeNullString: return "string (null)";
        }
        return "unknown type " + code;
    }
}
