/// <summary>
/// Where a level is played from: a level button or an altar.
/// </summary>
public enum LevelMapType
{
    Default,
    Altar
}
