using UnityEngine;

/// <summary>
/// The colours of an object for the particles it gives off.
/// </summary>
public class ZXColorGetter : MonoBehaviour
{
    public Color StartColor = Color.white;
    public Color FinishColor = Color.white;
}
