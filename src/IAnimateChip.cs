/// <summary>
/// A chip whose clips are named for its animation.
/// </summary>
public interface IAnimateChip
{
    string[] GetClipNames();
}
