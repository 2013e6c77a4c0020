using System;

/// <summary>
/// A level of the current world by path and number.
/// </summary>
[Serializable]
public class LevelNumberInfo
{
    public int Number;
    public int Path;

    public int RealLevelNumber
    {
        get { return Number; }
    }

    // The level's id in the current world.
    public int GetLevel()
    {
        return Level.GenerateLevelID(ProfileAssistant.main.local_profile.CurrentMap, Path, Number);
    }

    /// <summary>
    /// "path.level", or "level" on path 0.
    /// </summary>
    public static LevelNumberInfo Parse(string text)
    {
        var parts = text.Trim().Split('.');
        return parts.Length == 2
            ? new LevelNumberInfo { Path = int.Parse(parts[0]), Number = int.Parse(parts[1]) }
            : new LevelNumberInfo { Number = int.Parse(parts[0]) };
    }
}
