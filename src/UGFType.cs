/// <summary>
/// UGF modes with fixed codes: None (0), Reflection and Shadown.
/// </summary>
public enum UGFType
{
    None = 0,
    Reflection = 1,
    Shadown = 2
}
