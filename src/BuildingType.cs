/// <summary>
/// The kind of a map object, as its collection sorts it: buildings, characters and obstacles
/// each have their tab.
/// </summary>
public enum BuildingType
{
    Building,
    Character,
    Obstacle
}
