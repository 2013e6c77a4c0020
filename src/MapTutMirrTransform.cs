using UnityEngine;

/// <summary>
/// Keeps a tutorial window over its source object: the source's screen point seen by sourceCamera,
/// placed through objCamera.
/// </summary>
public class MapTutMirrTransform : MonoBehaviour
{
    public Transform sourceObj;
    public Camera sourceCamera;
    public Camera objCamera;

    void LateUpdate()
    {
        if (sourceObj && sourceCamera && objCamera)
        {
            Vector3 position = objCamera.ScreenToWorldPoint(sourceCamera.WorldToScreenPoint(sourceObj.position));
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }
}
