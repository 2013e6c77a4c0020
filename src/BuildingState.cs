/// <summary>
/// The states of a map building as kept in the profile.
/// </summary>
public static class BuildingState
{
    public const int HIDDEN = 0;
    public const int SHOW = 1;
    public const int PURCHASED = 3;
    public const int READY_TO_PURCHASE = 4;
    public const int CONSTRUCTION_MATERIALS_SPENT_STORAGE_TOUCH_SCROLL = 5;
    // An altar's deal is done.
    public const int Finished = 6;
}
