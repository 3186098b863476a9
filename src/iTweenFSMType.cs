/// <summary>
/// Tween action kinds with fixed codes, all being 0 and the default.
/// </summary>
public enum iTweenFSMType
{
    all = 0,
    move = 1,
    rotate = 2,
    scale = 3,
    shake = 4,
    position = 5,
    value = 6,
    look = 7
}
