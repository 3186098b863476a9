/// <summary>
/// Difficulty levels 0 to 3, plus a RewindEnabled display option at 4.
/// </summary>
public enum UIDisplayType
{
    Difficulty_Easy = 0,
    Difficulty_Normal = 1,
    Difficulty_Difficult = 2,
    Difficulty_Rewind = 3,
    RewindEnabled = 4
}
