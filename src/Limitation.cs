/// <summary>
/// What runs out in a level: moves or time.
/// </summary>
public enum Limitation
{
    Moves,
    Time
}
