using System;

/// <summary>
/// Counts by int key, such as the field targets of a level.
/// </summary>
[Serializable]
public class IntPairContainer : GlobalItemContainer<int, int>
{
}
