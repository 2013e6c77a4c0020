/*
 * Pooled instance that, with a positive Lifetime, deactivates itself after that many seconds,
 * which frees it for reuse.
 */
using UnityEngine;

[AddComponentMenu("Pool/PoolObject")]
public class PoolObject : MonoBehaviour
{
    public float Lifetime;
    private float mLeftLifetime;

    private void OnEnable()
    {
        if (Lifetime > 0)
        {
            mLeftLifetime = Lifetime;
        }
    }

    private void Update()
    {
        if (Lifetime > 0)
        {
            // With Lifetime 2, the return happens on the first frame where the summed deltaTime
            // reaches 2 seconds.
            mLeftLifetime -= Time.deltaTime;
            if (mLeftLifetime <= 0)
                ReturnToPool();
        }
    }

    public void ReturnToPool()
    {
        gameObject.SetActive(false);
    }
}
