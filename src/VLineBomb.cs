/// <summary>
/// Destroys its column.
/// </summary>
public class VLineBomb : LineBomb
{
    protected override bool Horizontal
    {
        get { return false; }
    }
}
