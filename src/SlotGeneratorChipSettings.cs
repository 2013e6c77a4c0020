using System;

/// <summary>
/// A chip that a generator slot launches.
/// </summary>
[Serializable]
public class SlotGeneratorChipSettings
{
}
