// Replacement for the DOTween package: the game's scripts import DG.Tweening and use none of its
// types, so the namespace is all there is.

namespace DG.Tweening
{
    // A namespace exists only with a type in it.
    internal static class NamespaceMarker
    {
    }
}
