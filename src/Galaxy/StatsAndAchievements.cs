using UnityEngine;
using Galaxy.Api;

namespace Galaxy
{
    /// <summary>
    /// Achievements of the signed-in user, over Galaxy's stats. GalaxyManager adds it once the
    /// user is signed in. A failing call is logged and answers false or null.
    /// </summary>
    public class StatsAndAchievements : MonoBehaviour
    {
        public bool GetAchievement(string id)
        {
            try
            {
                return GalaxyInstance.Stats().GetAchievement(id);
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.LogWarning("Could not get achievement " + id + " for reason " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Sets the achievement and stores it, so it is kept by the service.
        /// </summary>
        public void SetAchievement(string id)
        {
            try
            {
                GalaxyInstance.Stats().SetAchievement(id);
                GalaxyInstance.Stats().StoreStatsAndAchievements();
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.LogWarning("Could not set achievement " + id + " for reason " + e.ToString());
            }
        }

        public string GetAchievementName(string id)
        {
            try
            {
                return GalaxyInstance.Stats().GetAchievementDisplayName(id);
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.LogWarning("Could not get achievement name " + id + " for reason " + e.ToString());
            }
            return null;
        }

        public void ResetStatsAndAchievements()
        {
            try
            {
                GalaxyInstance.Stats().ResetStatsAndAchievements();
            }
            catch (GalaxyInstance.Error e)
            {
                Debug.LogWarning("Could not reset stats and achievements for reason " + e.ToString());
            }
        }
    }
}
