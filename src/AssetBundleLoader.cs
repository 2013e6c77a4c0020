/*
 * A coroutine waits one frame, then loads an asset of type T from Resources and passes it to
 * onLoaded, or calls onFailed when no asset is found and onFailed is given.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads art from the game's resources by bundle and name.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    public static AssetBundleLoader main;

    void Awake()
    {
        main = this;
    }

    public IEnumerator LoadPrefab<T>(string bundle, string name, Action<T> onLoaded, Action onFailed) where T : UnityEngine.Object
    {
        yield return null;
        // Bundle "ui" and name "x" give the path "ui/x".
        var asset = Resources.Load<T>(bundle + "/" + name);
        if (asset)
        {
            onLoaded(asset);
        }
        else if (onFailed != null)
        {
            onFailed();
        }
    }
}
