// Plain stand-in for the GOG Galaxy SDK, a sign-in service: what the host decides about the
// account, in place of a real one.
using System;

namespace Galaxy.Api
{
    /// <summary>
    /// Read from the environment when first used and again at each PlayerLoop reset; the host may
    /// also set them. GALAXY_GAME_LANGUAGE: the game language Apps() reports (empty by default).
    /// GALAXY_SIGN_IN_FAILURE: a FailureReason name; set, signing in fails with it. GALAXY_OFFLINE:
    /// "1" or "true" signs in without being logged on.
    /// </summary>
    public static class GalaxySettings
    {
        public static string GameLanguage;
        public static GlobalAuthListener.FailureReason? SignInFailure;
        public static bool Offline;

        static GalaxySettings()
        {
            Load();
            UnityEngine.PlayerLoop.OnReset += Load;
        }

        private static void Load()
        {
            GameLanguage = Environment.GetEnvironmentVariable("GALAXY_GAME_LANGUAGE") ?? "";
            string failure = Environment.GetEnvironmentVariable("GALAXY_SIGN_IN_FAILURE");
            GlobalAuthListener.FailureReason reason;
            SignInFailure = null;
            if (!string.IsNullOrEmpty(failure))
            {
                SignInFailure = Enum.TryParse(failure, true, out reason) ? reason : GlobalAuthListener.FailureReason.Undefined;
            }
            string offline = Environment.GetEnvironmentVariable("GALAXY_OFFLINE");
            Offline = offline == "1" || string.Equals(offline, "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
