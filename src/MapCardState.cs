/// <summary>
/// Whether the player can travel to a world.
/// </summary>
public enum MapCardState
{
    Locked,
    Unlocked,
    UnlockedTemporally
}
