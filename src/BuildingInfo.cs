using System;

/// <summary>
/// The profile's record of one map building.
/// </summary>
[Serializable]
public class BuildingInfo
{
    public int State;
    public int BuildingType;
    public int UpgradeLevel;
    public DateTime LastUpdateTime;
}
