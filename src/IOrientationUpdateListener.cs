/// <summary>
/// A view that lays itself out again when the screen turns.
/// </summary>
public interface IOrientationUpdateListener
{
    void OrientationChanged(bool visible);
}
