namespace ZXSettingsManager
{
    /// <summary>
    /// When a help page counts as done: after its close (afterLose), or when closed with its toggle on (untilDeactivated).
    /// </summary>
    public enum ShowLaw
    {
        afterLose,
        untilDeactivated
    }
}
