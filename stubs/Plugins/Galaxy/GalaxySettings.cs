// Plain stand-in for the GOG Galaxy SDK, a sign-in service: what the host decides about the
// account, in place of a real one.
using System;
using System.Collections.Generic;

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
        private static readonly Dictionary<string, string> s_achievementNames = new Dictionary<string, string>();

        static GalaxySettings()
        {
            Load();
            UnityEngine.PlayerLoop.OnReset += Load;
        }

        /// <summary>
        /// The name an achievement shows; without one, its key is shown.
        /// </summary>
        public static void SetAchievementDisplayName(string key, string displayName)
        {
            s_achievementNames[key] = displayName;
        }

        internal static string AchievementDisplayName(string key)
        {
            string name;
            return key != null && s_achievementNames.TryGetValue(key, out name) ? name : key;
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
            s_achievementNames.Clear();
        }
    }
}
