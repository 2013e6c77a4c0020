/// <summary>
/// Level data shared by the field's parts.
/// </summary>
public static class LevelData
{
    /// <summary>
    /// What runs out in a level: moves or time (the level's Limitation).
    /// </summary>
    public enum UsefulStat
    {
        Moves,
        Time
    }
}
