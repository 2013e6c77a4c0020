using UnityEngine;

/// <summary>
/// Jam spread on a slot: a chip destroyed with a jam type leaves that jam where it stood.
/// </summary>
public class Jam : MonoBehaviour
{
    public string jamType;

    /// <summary>
    /// The jam on the slot, or an empty string.
    /// </summary>
    public static string GetType(Slot slot)
    {
        var jam = slot.GetComponentInChildren<Jam>();
        return jam ? jam.jamType : string.Empty;
    }

    public static void JamIt(Slot slot, string jamType)
    {
        if (!string.IsNullOrEmpty(jamType) && !slot.GetComponentInChildren<Jam>())
        {
            var jam = new GameObject("Jam").AddComponent<Jam>();
            jam.transform.SetParent(slot.transform, false);
            jam.jamType = jamType;
        }
    }
}
