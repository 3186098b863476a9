// Replacement for the DoozyUI package's newer namespace Doozy.Engine.UI: the scripts import it
// but use nothing from it, so it only has to exist.
namespace Doozy.Engine.UI
{
    internal static class NamespaceMarker
    {
    }
}
