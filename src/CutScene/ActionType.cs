namespace CutScene
{
    /// <summary>
    /// A step of a level's scenario.
    /// </summary>
    public enum ActionType
    {
        None
    }
}
