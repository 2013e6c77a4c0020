/// <summary>
/// The working state of a building; a mine works once bought.
/// </summary>
public enum eBuildingState
{
    STATE_WORK = BuildingState.PURCHASED
}
