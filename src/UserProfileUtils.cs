using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Saves the local profile under the data folder and reads it back.
/// </summary>
public static class UserProfileUtils
{
    static string ProfilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "profile.json"); }
    }

    public static LocalProfile ReadLocalProfileFromDevice()
    {
        if (!File.Exists(ProfilePath))
            return null;
        return JsonConvert.DeserializeObject<LocalProfile>(File.ReadAllText(ProfilePath), new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
    }

    public static void WriteLocalProfileOnDevice()
    {
        File.WriteAllText(ProfilePath, JsonConvert.SerializeObject(ProfileAssistant.main.local_profile, Formatting.Indented));
    }

    /// <summary>
    /// Saves the profile with its element states (notification counters); the flag is kept for callers that save at once.
    /// </summary>
    public static void WriteElementStates(bool immediately = false)
    {
        WriteLocalProfileOnDevice();
    }

    /// <summary>
    /// Saves the profile with its collection cards' states.
    /// </summary>
    public static void WriteProfileCollectionsOnDevice(bool immediately)
    {
        WriteLocalProfileOnDevice();
    }
}
