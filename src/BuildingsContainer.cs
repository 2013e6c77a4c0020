using System;

/// <summary>
/// The profile's building records of each world, by building name.
/// </summary>
[Serializable]
public class BuildingsContainer
{
    public GlobalItemContainer<int, GlobalItemContainer<string, BuildingInfo>> worlds = new GlobalItemContainer<int, GlobalItemContainer<string, BuildingInfo>>();

    // A building of the current world.
    public BuildingInfo this[string name]
    {
        get { return GetItemForWorld(ProfileAssistant.main.local_profile.CurrentMap, name); }
    }

    public BuildingInfo GetItemForWorld(int world, string name)
    {
        return worlds[world][name];
    }
}
