// Achievements: the Galaxy sign-in, PlatformTrophyGalaxy, the kill trophies.
using Galaxy;
using Galaxy.Api;
using Xunit;

public class AchievementTests : CoreTest
{
    /// <summary>
    /// Reads trophy N under the name "achievement_N" from the manager's stats, the same name the
    /// unlock log line carries, for example ":achievement_3".
    /// </summary>
    static bool Has(int trophy)
    {
        return GalaxyManager.Instance.StatsAndAchievements.GetAchievement("achievement_" + trophy);
    }

    /// <summary>
    /// Seeds the stored kill count and then sends engine command 15. The first test expects that
    /// command to add one kill, since 199 before gives 200 after, and to grant any trophy whose
    /// threshold is reached.
    /// </summary>
    void Kill(int killsBefore)
    {
        Singleton<OptionsManager>.Instance.SetKey("Player_kills", killsBefore);
        Run("cmd 15 0");
    }

    [Fact]
    public void SignedInAtStartKillsUnlockTrophiesAt50And200OnceASession()
    {
        Play();
        Assert.True(GalaxyManager.Instance.IsSignedIn(true));
        Assert.NotNull(GalaxyManager.Instance.Storage);
        // 48 before gives 49 kills, one short of 50, so trophy 10 stays locked. 49 before reaches
        // exactly 50.
        Kill(48);
        Assert.False(Has(10));
        Kill(49);
        Assert.True(Has(10));
        Assert.False(Has(11));
        Kill(199);
        Assert.True(Has(11));
        Assert.Equal(200, Singleton<OptionsManager>.Instance.GetKey<int>("Player_kills"));
        // The reset clears trophy 10. A kill taking the count from 60 to 61 is past 50 but does
        // not grant it again.
        m_host.Sr("ResetTrophies", null);
        Assert.False(Has(10));
        Kill(60);
        Assert.False(Has(10));
    }

    [Fact]
    public void AnAchievementIsSetOnceAndClearedByAReset()
    {
        Play();
        // The second unlock of an achievement that is already set must write no second log line.
        Game.m_platformTrophy.unlock(3);
        Game.m_platformTrophy.unlock(3);
        Assert.Single(m_log.FindAll(line => line.StartsWith("Achievement unlocked")));
        Assert.Contains("Achievement unlocked :achievement_3", m_log);
        Assert.True(Has(3));
        Game.resetAllAchievements();
        Assert.False(Has(3));
    }

    [Fact]
    public void ADuplicateManagerLeavesTheKeptOneSignedIn()
    {
        Play();
        GalaxyManager kept = GalaxyManager.Instance;
        // Adds a second GalaxyManager. Two frames later the first one must still be the instance,
        // still signed in, and still able to unlock.
        new UnityEngine.GameObject("Galaxy copy").AddComponent<GalaxyManager>();
        m_host.Frames(2);
        Assert.Same(kept, GalaxyManager.Instance);
        Assert.True(kept.IsSignedIn(true));
        Game.m_platformTrophy.unlock(3);
        Assert.True(Has(3));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WithoutSignInNothingIsUnlockedAndOfflineHasNoStorage(bool offline)
    {
        // Either failure leaves Storage null. Offline still creates stats, so the unlock is
        // logged. A sign-in refused for no license leaves stats null, and nothing is logged.
        if (offline)
        {
            GalaxySettings.Offline = true;
        }
        else
        {
            GalaxySettings.SignInFailure = GlobalAuthListener.FailureReason.NoLicense;
        }
        Play();
        Assert.Null(GalaxyManager.Instance.Storage);
        Assert.Equal(offline, GalaxyManager.Instance.StatsAndAchievements != null);
        Game.m_platformTrophy.unlock(2);
        Game.resetAllAchievements();
        Assert.Equal(offline, m_log.Contains("Achievement unlocked :achievement_2"));
        Assert.Contains(offline ? "User logged on: False" : "Failed to sign in for reason NoLicense", m_log);
    }
}
