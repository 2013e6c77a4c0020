using System;

/// <summary>
/// Share of a simple chip among new chips of a level.
/// </summary>
[Serializable]
public class SimpleChipPortionInfo
{
}
