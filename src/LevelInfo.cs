using System;

/// <summary>
/// The player's progress on one level: the number of stages passed.
/// </summary>
[Serializable]
public class LevelInfo
{
    public int Stage;
}
