/*
 * Builds and serves named object pools from prefab entries configured in the inspector. An entry
 * becomes a live pool only when AddPool runs for it, whether directly, by prefab name, by
 * AutoCreateTag or by Tag. Each live pool gets its own PoolContainer and is keyed by its prefab's
 * name. GetObject fetches a free instance by that name, places it and activates it. ClearPools
 * destroys every instance and forgets the live pools, while the configured entries stay so they
 * can be created again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager main;

    [SerializeField]
    public List<PoolPart> Pools;

    #region Private

    private GameObject mObjectsParent;
    private List<PoolPart> mPools = new List<PoolPart>();

    #endregion Private

    void Awake()
    {
        main = this;
        // Default parent for pool instances whose entry sets no PoolParent.
        mObjectsParent = new GameObject();
        mObjectsParent.name = "Pool";
    }

    public void AddPool(PoolPart newPool)
    {
        // Entries with no prefab are skipped silently, so later requests for that name return
        // null.
        if (newPool.Prefab != null)
        {
            var parent = newPool.PoolParent != null ? newPool.PoolParent.transform : mObjectsParent.transform;
            newPool.Name = newPool.Prefab.name;
            newPool.Container = new PoolContainer();
            newPool.Container.Initialize(newPool.ObjectCount, newPool.Prefab, parent);
            mPools.Add(newPool);
        }
        
    }

    public void CreatePoolFromPrefabName(string name)
    {
        var target = Pools.FirstOrDefault(x => x.Prefab != null && x.Prefab.name == name);
        if(target != null)
        {
            AddPool(target);
        }
    }

    public enum PoolType
    {
        None,
        Game
    }

    public void CreatePools(PoolType type)
    {
        var targets = Pools.Where(x => x.AutoCreateTag == type);
        foreach (var pool in targets)
            AddPool(pool);
    }

    public void CreatePoolsByTag(string tag)
    {
        var targets = Pools.Where(x => x.Tag == tag);
        foreach (var pool in targets)
            AddPool(pool);
    }

    public void ClearPools()
    {
        foreach (var pool in mPools)
        {
            pool.Container.DestroyObjects();
        }
        mPools.Clear();
    }

    public void CreateObjectInPool(string objectName)
    {
        // Find takes the first live pool with a matching name; no match does nothing.
        var pool = mPools.Find(x => x.Name == objectName);
        if(pool != null)
        {
            pool.Container.CreateObjects();
        }
    }

    public GameObject GetObject(string name)
    {
        return GetObject(name, Vector3.zero, Quaternion.identity);
    }

    public GameObject GetObject(string name, Vector3 position, Quaternion rotation)
    {
        GameObject result = null;
        if (mPools != null)
        {
            var target = mPools.Find(x => x.Name == name);
            if (target != null)
            {
                // Position and rotation are set before activation, so enable logic such as
                // PoolObject.OnEnable sees the final placement, and activation restarts a positive
                // Lifetime.
                result = target.Container.GetObject().gameObject;
                result.transform.position = position;
                result.transform.rotation = rotation;
                result.SetActive(true);
            }
        }
        return result;
    }

    [Serializable]
    public class PoolPart
    {
        public string category;
        public string categoryTemp;
        [HideInInspector]
        public string Name;
        public PoolType AutoCreateTag;
        public string Tag;
        public PoolObject Prefab;
        public int ObjectCount;
        public GameObject PoolParent;
        public PoolContainer Container;
    }
}
