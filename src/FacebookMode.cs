/// <summary>
/// Whether the player plays with the social network.
/// </summary>
public enum FacebookMode
{
    Offline,
    Online
}
