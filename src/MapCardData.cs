using System;

/// <summary>
/// The player's access to one world.
/// </summary>
[Serializable]
public class MapCardData
{
    public MapCardState State;
    // End of a temporary opening.
    public DateTime OpenDate;
    public bool NewOpen;
}
