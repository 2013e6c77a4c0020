/// <summary>
/// The three stars of a level's score.
/// </summary>
public enum StarType
{
    First,
    Second,
    Third
}
