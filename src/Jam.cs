using UnityEngine;

/// <summary>
/// Jam laid on a slot; a chip destroyed with a jam type jams the slots it crushes.
/// </summary>
public class Jam : MonoBehaviour
{
    public string type;

    public static void JamIt(Slot slot, string jamType)
    {
        if (string.IsNullOrEmpty(jamType) || slot.jam)
        {
            return;
        }
        slot.jam = new GameObject("Jam").AddComponent<Jam>();
        slot.jam.type = jamType;
        slot.jam.transform.SetParent(slot.transform, false);
        slot.jam.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("Jam " + jamType);
    }

    public static string GetType(Slot slot)
    {
        return slot.jam ? slot.jam.type : string.Empty;
    }
}
