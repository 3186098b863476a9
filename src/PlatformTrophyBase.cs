/*
 * The abstract interface each platform achievement backend implements: unlock by numeric id,
 * initialize, per-frame update, show UI and reset.
 */
using UnityEngine;
using UnityEngine.UI;



public abstract class PlatformTrophyBase
{
    public abstract void unlock(int id);

    public abstract void Initialize();

    public abstract void Update();

    public abstract void ShowUI();

    public abstract void ResetAchievements();

}
