/// <summary>
/// Target platforms with fixed integer codes, UNKNOWN being the zero default.
/// </summary>
public enum GamePlatform
{
    UNKNOWN = 0,
    STANDALONE_WIN = 1,
    STANDALONE_OSX = 2,
    SWITCH = 3,
    PS4 = 4,
    XBOXONE = 5,
    IOS = 6,
    ANDROID = 7
}
