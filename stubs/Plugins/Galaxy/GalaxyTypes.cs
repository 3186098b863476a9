// Plain stand-in for the GOG Galaxy SDK, a sign-in service: only the members the game's scripts
// call. No network: it answers from what the host set (GalaxySettings) and what was done.
using System;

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
    /// A user's id; equal when the numbers are.
    /// </summary>
    public sealed class GalaxyID : IEquatable<GalaxyID>
    {
        private readonly ulong m_value;

        public GalaxyID(ulong value)
        {
            m_value = value;
        }

        public ulong ToUint64()
        {
            return m_value;
        }

        public bool IsValid()
        {
            return m_value != 0;
        }

        public bool Equals(GalaxyID other)
        {
            return !ReferenceEquals(other, null) && other.m_value == m_value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GalaxyID);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
