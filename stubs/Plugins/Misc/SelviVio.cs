// Replacement for the SelviVio package: two of the game's scripts import its namespace and use
// none of its types, so the namespace is all there is.

namespace SelviVio
{
    // A namespace exists only with a type in it.
    internal static class NamespaceMarker
    {
    }
}
