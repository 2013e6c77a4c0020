/// <summary>
/// A map object that may refuse a click deferred by a map tutorial.
/// </summary>
public interface ITutorialClick
{
    bool CanClickInTutorial();
}
