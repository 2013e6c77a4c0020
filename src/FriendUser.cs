using System.Collections.Generic;

/// <summary>
/// A friend from the social network; a fake one fills the board and takes no gifts.
/// </summary>
public class FriendUser : User
{
    public bool fake;
    public Dictionary<int, int> scores = new Dictionary<int, int>();

    public override int GetScore(int level)
    {
        int score;
        return scores.TryGetValue(level, out score) ? score : 0;
    }
}
