/// <summary>
/// The states of a bonus-like building, also its animator triggers; the profile keeps the same
/// numbers (Hide, Idle, Show stand for invisible, active, done).
/// </summary>
public enum BuildingStateNames
{
    Hide,
    Idle,
    Show,
    Click,
    ShowOpened,
    Visible
}
