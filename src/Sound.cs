/// <summary>
/// Sounds named by the code rather than by prefab fields.
/// </summary>
public static class Sound
{
    public enum eSounds
    {
        PlasmaCreate
    }
}
