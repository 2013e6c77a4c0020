using UnityEngine;

/// <summary>
/// Keeps this camera where the source camera is and as wide.
/// </summary>
[RequireComponent(typeof(Camera))]
public class MirrorCamera : MonoBehaviour
{
    public Camera sourceCamera;

    void LateUpdate()
    {
        if (sourceCamera)
        {
            transform.position = sourceCamera.transform.position;
            GetComponent<Camera>().orthographicSize = sourceCamera.orthographicSize;
        }
    }
}
