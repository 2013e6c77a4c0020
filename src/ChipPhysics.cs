using UnityEngine;

/// <summary>
/// A chip's push from explosions: its picture is thrown off its place and springs back.
/// </summary>
public class ChipPhysics : MonoBehaviour
{
    public Vector3 impulse;
    public float damping = 8f;

    void Update()
    {
        transform.localPosition += impulse * 100f * Time.deltaTime;
        impulse = Vector3.Lerp(impulse, Vector3.zero, damping * Time.deltaTime);
        transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, damping * Time.deltaTime);
    }
}
