using UnityEngine;

/// <summary>
/// Colours the particle systems below it.
/// </summary>
public class ZXParticleColorSetter : MonoBehaviour
{
    public void SetColor(Color start, Color finish)
    {
        foreach (var particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            particles.startColor = start;
        }
    }
}
