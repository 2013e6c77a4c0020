/*
 * On Awake, adds one instance to the live pool named after PoolObj, through PoolManager.main.
 */
using UnityEngine;

public class PoolObjectCreator : MonoBehaviour
{
    public PoolObject PoolObj;

    void Awake()
    {
        if (PoolObj)
        {
            PoolManager.main.CreateObjectInPool(PoolObj.name);
        }
    }
}
