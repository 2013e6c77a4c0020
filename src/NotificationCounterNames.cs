/// <summary>
/// Names the profile's notification counters; a new profile starts each at zero.
/// </summary>
public enum NotificationCounterNames
{
    AchievementsCommon,
    AchievementsMap,
    CollectionsCharactersPanel,
    CollectionsBuildingsPanel,
    CollectionsObstaclesPanel,
    DailyBonus,
    NewTasks
}
