/// <summary>
/// What destroyed a field object, for its score.
/// </summary>
public enum DestroyByWho
{
    Match,
    BombExplotion,
    Booster
}
