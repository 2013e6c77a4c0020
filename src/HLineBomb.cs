/// <summary>
/// Destroys its row.
/// </summary>
public class HLineBomb : LineBomb
{
    protected override bool Horizontal
    {
        get { return true; }
    }
}
