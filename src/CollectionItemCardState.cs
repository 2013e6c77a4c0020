/// <summary>
/// A collection card's state, in the order a card goes through: locked until its building's
/// scenario is done, then unlocked; Done is the last, a card whose item has been collected.
/// </summary>
public enum CollectionItemCardState
{
    Locked,
    Unlocked,
    Done
}
