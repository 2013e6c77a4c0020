// The Berry library's field directions.
/// <summary>
/// A direction on the field.
/// </summary>
public enum Side
{
    Null,
    Top,
    Bottom,
    Right,
    Left
}
