/// <summary>
/// The local player, scored by the profile's best scores.
/// </summary>
public class UserProfile : User
{
    public override int GetScore(int level)
    {
        return ProfileAssistant.main.local_profile.levels[level].Score;
    }
}
