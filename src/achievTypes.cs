/// <summary>
/// What an achievement counts.
/// </summary>
public enum achievTypes
{
    DestroySlotContent,
    GetMineResources,
    SecBuildAllBuildings,
    SecBuildAllMines,
    SecModernAllMines,
    UseBooster
}
