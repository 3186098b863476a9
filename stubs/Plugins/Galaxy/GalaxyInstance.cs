// Plain stand-in for the GOG Galaxy SDK, a sign-in service: only the members the game's scripts
// call (GalaxyManager, PlatformTrophyGalaxy through the game's StatsAndAchievements).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galaxy.Api
{
    public interface IUser
    {
        /// <summary>
        /// Asks to sign in; the answer comes to the GlobalAuthListeners at the next ProcessData.
        /// </summary>
        void SignIn();
        bool SignedIn();
        bool IsLoggedOn();
        GalaxyID GetGalaxyID();
    }

    public interface IApps
    {
        bool IsDlcInstalled(ulong productID);
        string GetCurrentGameLanguage();
    }

    /// <summary>
    /// Achievements of the signed-in user, answered at once. Set changes the user's copy; Store
    /// keeps it as the service's, which outlives Shutdown; every sign-in takes the service's back;
    /// Reset clears both. An achievement's display name is its key.
    /// </summary>
    public interface IStats
    {
        bool GetAchievement(string name);
        void SetAchievement(string name);
        void StoreStatsAndAchievements();
        void ResetStatsAndAchievements();
        string GetAchievementDisplayName(string name);
    }

    /// <summary>
    /// Init, then ProcessData every frame to deliver what happened since (sign-in answers).
    /// Calls that need Init, or a signed-in user, throw GalaxyInstance.Error without them.
    /// </summary>
    public static class GalaxyInstance
    {
        public class Error : Exception
        {
            public Error(string message) : base(message)
            {
            }
        }

        private static bool s_initialized;
        private static bool s_signedIn;
        private static bool s_loggedOn;
        private static readonly List<Action> s_pending = new List<Action>();
        private static readonly HashSet<string> s_achievements = new HashSet<string>();
        private static readonly HashSet<string> s_storedAchievements = new HashSet<string>();
        private static readonly UserApi s_user = new UserApi();
        private static readonly AppsApi s_apps = new AppsApi();
        private static readonly StatsApi s_stats = new StatsApi();

        static GalaxyInstance()
        {
            PlayerLoop.OnReset += () =>
            {
                s_initialized = false;
                s_signedIn = false;
                s_loggedOn = false;
                s_pending.Clear();
                s_achievements.Clear();
                s_storedAchievements.Clear();
            };
        }

        public static void Init(InitParams initParams)
        {
            if (initParams == null || string.IsNullOrEmpty(initParams.ClientID) || string.IsNullOrEmpty(initParams.ClientSecret))
            {
                throw new Error("Init: a client id and secret are needed");
            }
            s_initialized = true;
        }

        public static void ProcessData()
        {
            if (!s_initialized)
            {
                return;
            }
            Action[] events = s_pending.ToArray();
            s_pending.Clear();
            foreach (Action e in events)
            {
                e();
            }
        }

        public static void Shutdown(bool unloadModule)
        {
            // unloadModule is ignored here; in the real SDK, true also unloads its native module.
            s_initialized = false;
            s_signedIn = false;
            s_loggedOn = false;
            s_pending.Clear();
            s_achievements.Clear();
        }

        public static IUser User()
        {
            CheckInit();
            return s_user;
        }

        public static IApps Apps()
        {
            CheckInit();
            return s_apps;
        }

        public static IStats Stats()
        {
            CheckInit();
            return s_stats;
        }

        private static void CheckInit()
        {
            if (!s_initialized)
            {
                throw new Error("Galaxy is not initialized");
            }
        }

        private static void CheckSignedIn()
        {
            CheckInit();
            if (!s_signedIn)
            {
                throw new Error("no user is signed in");
            }
        }

        private static void Tell(Action<GlobalAuthListener> call)
        {
            foreach (GlobalAuthListener listener in GlobalAuthListener.Registered())
            {
                if (listener.IsDisposed)
                {
                    continue;
                }
                try
                {
                    call(listener);
                }
                catch (Exception e)
                {
                    Debug.LogError("[Galaxy] a listener threw: " + e);
                }
            }
        }

        private static void CompleteSignIn()
        {
            GlobalAuthListener.FailureReason? failure = GalaxySettings.SignInFailure;
            if (failure.HasValue)
            {
                s_signedIn = false;
                s_loggedOn = false;
                Tell(l => l.OnAuthFailure(failure.Value));
                return;
            }
            s_signedIn = true;
            s_loggedOn = !GalaxySettings.Offline;
            s_achievements.Clear();
            s_achievements.UnionWith(s_storedAchievements);
            Tell(l => l.OnAuthSuccess());
        }

        private sealed class UserApi : IUser
        {
            public void SignIn()
            {
                CheckInit();
                s_pending.Add(CompleteSignIn);
            }

            public bool SignedIn()
            {
                CheckInit();
                return s_signedIn;
            }

            public bool IsLoggedOn()
            {
                CheckInit();
                return s_loggedOn;
            }

            public GalaxyID GetGalaxyID()
            {
                CheckSignedIn();
                // Always id 1 in this stub; the real SDK gives the signed-in user's own id.
                return new GalaxyID(1UL);
            }
        }

        private sealed class AppsApi : IApps
        {
            public bool IsDlcInstalled(ulong productID)
            {
                CheckInit();
                // Always false whatever productID, unlike the real SDK, which reports whether that
                // DLC is installed.
                return false;
            }

            public string GetCurrentGameLanguage()
            {
                CheckInit();
                return GalaxySettings.GameLanguage ?? "";
            }
        }

        private sealed class StatsApi : IStats
        {
            public bool GetAchievement(string name)
            {
                CheckSignedIn();
                return s_achievements.Contains(CheckName(name));
            }

            public void SetAchievement(string name)
            {
                CheckSignedIn();
                s_achievements.Add(CheckName(name));
            }

            public void StoreStatsAndAchievements()
            {
                CheckSignedIn();
                s_storedAchievements.Clear();
                s_storedAchievements.UnionWith(s_achievements);
            }

            public void ResetStatsAndAchievements()
            {
                CheckSignedIn();
                s_achievements.Clear();
                s_storedAchievements.Clear();
            }

            public string GetAchievementDisplayName(string name)
            {
                CheckSignedIn();
                // The real SDK returns the name set for the achievement on the service, not its
                // key.
                return CheckName(name);
            }

            private static string CheckName(string name)
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new Error("an achievement needs a name");
                }
                return name;
            }
        }
    }
}
