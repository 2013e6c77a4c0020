using UnityEngine;

/// <summary>
/// Raises the object's sprites above the field while it flies, and lowers them back.
/// </summary>
public class SpriteSortOrderChanger : MonoBehaviour
{
    public int step = 100;

    public void IncreaseOrder()
    {
        Shift(step);
    }

    public void DecreaseOrder()
    {
        Shift(-step);
    }

    void Shift(int by)
    {
        foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
        {
            sprite.sortingOrder += by;
        }
    }
}
