// The assistants' root: the object registry, the pools with the flyers' trail, and the pause controller.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Every pool entry after the fly particle is appended with Pools.Add in BuildBlocks and
    /// BuildStartBoosters. Assigning a new list here after those calls would drop their entries.
    /// </summary>
    static GameObject BuildAssistants()
    {
        var root = Root("Assistants");
        root.AddComponent<ObjectBuffer>();
        root.AddComponent<ListBank>();
        var pools = root.AddComponent<PoolManager>();
        pools.Pools = new List<PoolManager.PoolPart>
        {
            new PoolManager.PoolPart { Prefab = FlyParticle(), ObjectCount = 1, AutoCreateTag = PoolManager.PoolType.Game },
        };
        root.AddComponent<GamePauseController>();
        return root;
    }

    static PoolObject FlyParticle()
    {
        // The prefab is named "FlyParticle", the same as the PoolObjectName that FlyTrail sets, so
        // flyers can find it in the pool.
        var prefab = GameObject.CreatePrefab("FlyParticle");
        var particles = prefab.AddComponent<ParticleSystem>();
        // Duration and lifetime are both 0.5 s. The sorting layer "Effects" is set on both
        // SetSortingLayer and the pool object, with order 10.
        particles.duration = 0.5f;
        particles.startLifetime = 0.5f;
        prefab.AddComponent<ParticleSystemRenderer>();
        var layer = prefab.AddComponent<SetSortingLayer>();
        layer.type = SetSortingLayer.SortingLayerType.Particle;
        layer.sortingLayerName = "Effects";
        var item = prefab.AddComponent<PoolParticleObject>();
        item.sortingLayer = "Effects";
        item.sortingOrder = 10;
        return item;
    }

    // A flying object trails a pooled particle.
    static GameObject FlyTrail(GameObject flyer)
    {
        // FlyTrail adds the component and returns the same object, so calls can be chained, as
        // MoleFlyer does.
        flyer.AddComponent<FlyToChipParticle>().PoolObjectName = "FlyParticle";
        return flyer;
    }
}
