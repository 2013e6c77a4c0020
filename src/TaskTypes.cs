/// <summary>
/// The kinds of map tasks, one a task logic.
/// </summary>
public enum TaskTypes
{
    Building,
    Character,
    Mine,
    Altar,
    AllChests,
    AllResidents,
    BuildingItems,
    CurrentLevel,
    LevelsCoins
}
