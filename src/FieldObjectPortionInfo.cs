using System;

/// <summary>
/// Share of a field object among new chips of a level.
/// </summary>
[Serializable]
public class FieldObjectPortionInfo
{
}
