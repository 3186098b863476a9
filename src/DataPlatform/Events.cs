#if UNITY_XBOXONE
using System.Xml.Serialization;
#endif

using System.Diagnostics;
namespace DataPlatform
{
    public class Events
    {
        [System.Diagnostics.ConditionalAttribute("UNITY_XBOXONE")]
        public static void SendButtonPress(string Button)
        {
        }
    }
}
