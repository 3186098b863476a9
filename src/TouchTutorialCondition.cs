/// <summary>
/// Touch tutorial actions with explicit codes, from None (0) through GunIn (12).
/// </summary>
public enum TouchTutorialCondition
{
    None = 0,
    Move = 1,
    ClimbUp = 2,
    ClimbDown = 3,
    Pick = 4, 
    Jump = 5, 
    Operate = 6,
    Use = 7, 
    OpenInventory = 8,
    CloseInventory = 9, 
    Shoot = 10,
    GunOut = 11,
    GunIn = 12
}
