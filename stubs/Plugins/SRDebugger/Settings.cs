// Replacement for the SRDebugger package: only the members the game's scripts call.

namespace SRDebugger
{
    /// <summary>
    /// The debugger's settings. Enabled unless the host turns it off; the scripts' initializers and
    /// SRDebug.Init then do nothing.
    /// </summary>
    public sealed class Settings
    {
        private static Settings s_instance;

        static Settings()
        {
            UnityEngine.PlayerLoop.OnReset += () => s_instance = null;
        }

        public static Settings Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new Settings();
                }
                return s_instance;
            }
        }

        private bool m_isEnabled = true;

        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set { m_isEnabled = value; }
        }
    }
}
