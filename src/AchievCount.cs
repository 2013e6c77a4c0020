/// <summary>
/// Counts events of its kind (buildings bought, mines built or modernised, boosters used) toward
/// stepped goals, as destroyed slot contents are counted.
/// </summary>
public class AchievCount : AchievDestroySlotContent
{
}
