// Replacement for the Easy Save 2 package: only the members the game's scripts call.

/// <summary>
/// Where a writer saves and a reader reads. The scripts only save to memory: the bytes are handed
/// to the platform save, so Memory is the one location.
/// </summary>
public class ES2Settings
{
    public enum SaveLocation
    {
        Memory
    }

    public SaveLocation saveLocation = SaveLocation.Memory;
}
