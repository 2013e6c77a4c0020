/// <summary>
/// A player of the leaderboard.
/// </summary>
public abstract class User
{
    public string facebookID;
    public string name;

    public abstract int GetScore(int level);
}
