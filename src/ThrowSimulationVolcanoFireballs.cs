using System.Collections;
using UnityEngine;

/// <summary>
/// A fireball thrown from the volcano: it rises and falls on its target along an arc.
/// </summary>
public class ThrowSimulationVolcanoFireballs : MonoBehaviour
{
    public Transform Target;
    public float flightTime = 0.6f;
    public float height = 300f;

    public IEnumerator Launch()
    {
        Vector3 from = transform.position;
        for (float t = 0f; t < flightTime; t += Time.deltaTime)
        {
            float k = t / flightTime;
            transform.position = Vector3.Lerp(from, Target.position, k) + Vector3.up * height * 4f * k * (1f - k);
            yield return null;
        }
        transform.position = Target.position;
        Destroy(gameObject);
    }
}
