using UnityEngine;

/// <summary>
/// An effect a chip shows when it mixes with another, by key.
/// </summary>
public class MixEffect : MonoBehaviour
{
    public string key;
    public GameObject effect;
    public float lifetime = 1f;

    public void Launch()
    {
        if (effect)
        {
            Destroy(Instantiate(effect, transform.position, Quaternion.identity, Slot.folder), lifetime);
        }
    }
}
