/// <summary>
/// Mobile achievement backend whose members all have empty bodies, so every call through it does
/// nothing.
/// </summary>
public class PlatformTrophyMobile : PlatformTrophyBase
{
    public override void Initialize()
    {
    }

    public override void unlock(int id)
    {
    }

    public override void Update()
    {
    }

    public override void ShowUI()
    {
    }

    public override void ResetAchievements()
    {
    }
}
