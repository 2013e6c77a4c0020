using UnityEngine;

/// <summary>
/// Keeps this object on its source object, found again by name when the source goes.
/// </summary>
public class MirrorTransform : MonoBehaviour
{
    public Transform SourceObj;
    public string mName;

    void LateUpdate()
    {
        SourceObj = Source(SourceObj, mName);
        if (SourceObj)
        {
            transform.position = SourceObj.position;
        }
    }

    // The source, or the object of its name when it has gone.
    public static Transform Source(Transform source, string name)
    {
        if (!source && !string.IsNullOrEmpty(name))
        {
            var found = GameObject.Find(name);
            return found ? found.transform : null;
        }
        return source;
    }
}
