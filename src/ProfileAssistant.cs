using UnityEngine;

/// <summary>
/// Holds the local profile: loaded from the device at start, a new one on the first start.
/// </summary>
public class ProfileAssistant : MonoBehaviour
{
    public static ProfileAssistant main;

    public LocalProfile local_profile;
    // Shows the field objects' debug marks.
    public bool DebugMode;
    // Every booster is open, whatever the player has had.
    public bool UnlockAllBoosters;

    public LocalProfile RealLocalProfile
    {
        get { return local_profile; }
    }

    void Awake()
    {
        main = this;
        local_profile = UserProfileUtils.ReadLocalProfileFromDevice();
        if (local_profile == null)
        {
            local_profile = new LocalProfile();
            local_profile["life"] = local_profile.LifeLimit;
            MainMenuMagica.FirstStart = true;
        }
    }

    public System.Collections.Generic.IEnumerable<FriendUser> GetUserFriends()
    {
        return Online.main.friends;
    }

    public void SaveUserInventory()
    {
        UserProfileUtils.WriteLocalProfileOnDevice();
    }
}
