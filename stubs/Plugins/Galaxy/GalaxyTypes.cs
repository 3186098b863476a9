// Plain stand-in for the GOG Galaxy SDK, a sign-in service: only the members the game's scripts
// call. No network: it answers from what the host set (GalaxySettings) and what was done.

namespace Galaxy.Api
{
    public class InitParams
    {
        private readonly string m_clientID;
        private readonly string m_clientSecret;

        public InitParams(string clientID, string clientSecret)
        {
            m_clientID = clientID;
            m_clientSecret = clientSecret;
        }

        public string ClientID
        {
            get { return m_clientID; }
        }

        public string ClientSecret
        {
            get { return m_clientSecret; }
        }
    }

    /// <summary>
    /// A user's id (the scripts only keep it).
    /// </summary>
    public sealed class GalaxyID
    {
        private readonly ulong m_value;

        public GalaxyID(ulong value)
        {
            m_value = value;
        }
    }
}
