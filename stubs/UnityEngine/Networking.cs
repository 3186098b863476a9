// Stands in for Unity's UnityEngine.Networking namespace: src only names it in a using directive.

namespace UnityEngine.Networking
{
    internal static class NetworkingPlaceholder
    {
    }
}
