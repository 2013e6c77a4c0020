/// <summary>
/// Where the game's art comes from: shipped with it or from bundles.
/// </summary>
public enum AssetsPathType
{
    Local,
    Bundles
}
