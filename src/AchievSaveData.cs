/// <summary>
/// Holds one achievement's saved state and three reward flags, initially false.
/// </summary>
public class AchievSaveData
{
    public string Id { get; set; }
    public object CurrState { get; set; }
    public bool[] IsRewardToken = { false, false, false };
}
