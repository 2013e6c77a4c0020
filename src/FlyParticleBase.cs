/*
 * Fetches a particle object from PoolManager by PoolObjectName, places it at this object's
 * position and launches it. If this object has a ZXColorGetter and the pooled object has a
 * ZXParticleColorSetter in its children, the getter's start and finish colors are copied into the
 * setter first. The component keeps the last launched object so that Stop can reach it. Static
 * helpers launch every FlyParticleBase under a GameObject, or only one of a given type.
 */
using System.Linq;
using UnityEngine;

public abstract class FlyParticleBase : MonoBehaviour
{
    public GameObject ParticlePrefab;
    public string PoolObjectName;
    public ParticleSystem Particle;

    public bool AutoLaunch;

    private PoolParticleObject mParticleObject;

    /// <summary>
    /// Each enable with AutoLaunch set starts a new launch with the default duration.
    /// </summary>
    private void OnEnable()
    {
        if (AutoLaunch)
            Launch();
    }

    public void Launch(float duration = -1)
    {
        CreateParticle(duration);

    }

    protected void CreateParticle(float duration)
    {
        GameObject createdPrefab = PoolManager.main.GetObject(PoolObjectName);
        Debug.LogFormat("PoolObjectName = {0}", PoolObjectName);
        // If the pool returns nothing, no launch happens and mParticleObject keeps its previous
        // value.
        if (createdPrefab)
        {
            mParticleObject = createdPrefab.GetComponent<PoolParticleObject>();
            mParticleObject.ParentObject = transform;
            mParticleObject.transform.position = transform.position;

            ZXParticleColorSetter colorSetter = createdPrefab.GetComponentInChildren<ZXParticleColorSetter>();
            var colorGetter = GetComponent<ZXColorGetter>();
            // Colors are copied only when both components exist; otherwise the pooled object keeps
            // its current colors.
            if (colorSetter && colorGetter)
            {
                colorSetter.SetColor(colorGetter.StartColor, colorGetter.FinishColor);
            }

            mParticleObject.Launch(duration);
        }
    }

    /// <summary>
    /// Only the most recently created particle object is stopped.
    /// </summary>
    public void Stop(float delay = -1f)
    {
        if (mParticleObject)
        {
            mParticleObject.Stop(delay);
        }
    }

    void Update()
    {

    }

    public static void CreateAndLaunch(GameObject obj, float time)
    {
        // Covers obj itself and its active children.
        var particles = obj.GetComponentsInChildren<FlyParticleBase>().ToList();
        particles.ForEach(x => { x.Launch(time); });
    }

    /// <summary>
    /// Looks only on obj itself, not its children.
    /// </summary>
    public static void CreateAndLaunch <T>(GameObject obj, float time) where T : FlyParticleBase
    {
        T particle = obj.GetComponent<T>();
        if (particle)
        {
            particle.Launch(time);
        }
    }

}
