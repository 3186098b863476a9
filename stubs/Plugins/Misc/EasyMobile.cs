// Replacement for the Easy Mobile package: the game's EasyMobile files import its Internal
// namespaces (using none of their types) and name its AnimatedClip; only that is here.

namespace EasyMobile
{
    /// <summary>
    /// The clip type IClipPlayer.Play takes; the game never makes or plays one.
    /// </summary>
    public class AnimatedClip
    {
    }
}

namespace EasyMobile.Internal
{
    // A namespace exists only with a type in it.
    internal static class NamespaceMarker
    {
    }
}

namespace EasyMobile.Internal.Monetization
{
    internal static class NamespaceMarker
    {
    }
}
