/// <summary>
/// Where an achievement counts: for the player, or for a world's main or side goals.
/// </summary>
public enum achievGlobalTypes
{
    Local,
    WorldPrimary,
    WorldSecondary
}
