using System;

/// <summary>
/// The player's progress on one level: the number of stages passed and the most stars won.
/// </summary>
[Serializable]
public class LevelInfo
{
    public int Stage;
    public int Stars;
}
