/*
 * Galaxy achievement backend in which only unlock and ResetAchievements do anything. Each one
 * needs the GalaxyManager instance, a signed-in user and a StatsAndAchievements object, and
 * returns silently when any of these is missing.
 */
using Galaxy;
using UnityEngine;

public class PlatformTrophyGalaxy : PlatformTrophyBase
{
    public override void Initialize()
    {

    }

    public override void unlock(int id)
    {
        GalaxyManager gmanager = GalaxyManager.Instance;
        if (gmanager != null)
        {
            if (gmanager.IsSignedIn())
            {
                StatsAndAchievements StatsAndAchievements = gmanager.StatsAndAchievements;
                if (StatsAndAchievements != null)
                {
                    // A numeric id maps to an API name. For example, 3 becomes "achievement_3".
                    string achievementId = "achievement_" + id;
                    // An achievement already unlocked is neither set nor logged again.
                    if (StatsAndAchievements.GetAchievement(achievementId) == false)
                    {
                        StatsAndAchievements.SetAchievement(achievementId);
                        string name = StatsAndAchievements.GetAchievementName(achievementId);
                        Debug.Log("Achievement unlocked :" + name);
                    }
                }
            }
        }
    }

    public override void ResetAchievements()
    {
        GalaxyManager gmanager = GalaxyManager.Instance;
        if (gmanager != null)
        {
            if (gmanager.IsSignedIn())
            {
                StatsAndAchievements StatsAndAchievements = gmanager.StatsAndAchievements;
                if(StatsAndAchievements != null)
                {
                    // Clears stats as well as achievements for the signed-in user.
                    StatsAndAchievements.ResetStatsAndAchievements();
                }
            }
        }
    }

    public override void Update()
    {
    }

    public override void ShowUI()
    {
    }
}
