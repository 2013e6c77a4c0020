using System;

/// <summary>
/// The player's progress on one level: the number of stages passed, the most stars and the best
/// score won.
/// </summary>
[Serializable]
public class LevelInfo
{
    public int Stage;
    public int Stars;
    public int Score;
}
