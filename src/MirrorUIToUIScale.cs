using UnityEngine;

/// <summary>
/// Sizes this UI object like its source UI object, found again by name when the source goes.
/// </summary>
public class MirrorUIToUIScale : MonoBehaviour
{
    public Transform SourceObj;
    public string mName;

    void LateUpdate()
    {
        SourceObj = MirrorTransform.Source(SourceObj, mName);
        var source = SourceObj ? SourceObj.GetComponent<RectTransform>() : null;
        if (source)
        {
            GetComponent<RectTransform>().sizeDelta = source.sizeDelta;
            transform.localScale = source.lossyScale;
        }
    }
}
