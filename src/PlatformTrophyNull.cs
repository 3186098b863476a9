/// <summary>
/// Achievement backend whose every override is empty, so every call through it does nothing.
/// </summary>
public class PLatformTrophyNull : PlatformTrophyBase
{
    public override void unlock(int id)
    { }

    public override void Initialize()
    { }

    public override void Update()
    { }

    public override void ShowUI()
    { }

    public override void ResetAchievements()
    { }
}
