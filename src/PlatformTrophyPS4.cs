/*
 * PS4 backend in which every override and the two extra public methods, RegisterTrophyPack and
 * GetUnlockedTrophies, have empty bodies, so none of them does anything.
 */
using UnityEngine;

public class PlatformTrophyPS4 : PlatformTrophyBase
{

    public override void Update()
    {
    }

    public override void Initialize()
    {
    }

    public void RegisterTrophyPack()
    {
    }

    public override void unlock(int trophyID)
    {
    }

    public void GetUnlockedTrophies()
    {
    }


    public override void ShowUI()
    { }

    public override void ResetAchievements()
    { }
}
