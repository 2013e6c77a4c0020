/// <summary>
/// The resource a mine makes.
/// </summary>
public enum BuildingResourceType
{
    Wood,
    Mana,
    Gem
}
