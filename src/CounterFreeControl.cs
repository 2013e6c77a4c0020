using UnityEngine;

/// <summary>
/// A booster's counter: its child "Free" shows while the booster costs nothing, the others
/// otherwise.
/// </summary>
public class CounterFreeControl : MonoBehaviour
{
    public bool FreeBooster;

    public void Refresh()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive((child.name == "Free") == FreeBooster);
        }
    }
}
