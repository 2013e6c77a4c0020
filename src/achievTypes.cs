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
    UseBooster,
    // Slot machine plays.
    UseBandit,
    // Resources gained, wood, mana and gem alike.
    CollectResources,
    // Different levels passed, of every world.
    PassDiffLevels,
    // Every level of a world passed with at least typeParam stars.
    PassLevelsNTime
}
