using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card image's measures: the world bounds of the image's visible parts (its Images), found
/// when the image is spawned and measured again after it is scaled.
/// </summary>
public partial class CollectionOnPageItem
{
    /// <summary>
    /// Size of the bounds of every Image under t (inactive ones too), in world units; offset is
    /// the bounds' centre. Remembers the parts for GetRealSizeAfterScale.
    /// </summary>
    Vector2 GetRealSize(Transform t, out Vector2 offset)
    {
        mRectList.Clear();
        foreach (var image in t.GetComponentsInChildren<Image>(true))
            mRectList.Add(image.GetComponent<RectTransform>());
        return MeasureParts(out offset);
    }

    /// <summary>
    /// The same bounds of the parts measured last, as they stand now.
    /// </summary>
    Vector2 GetRealSizeAfterScale(out Vector2 offset)
    {
        return MeasureParts(out offset);
    }

    Vector2 MeasureParts(out Vector2 offset)
    {
        offset = Vector2.zero;
        if (mRectList.Count == 0)
            return Vector2.zero;
        float maxX = float.MinValue, minX = float.MaxValue, maxY = float.MinValue, minY = float.MaxValue;
        foreach (var part in mRectList)
        {
            if (part)
                CalcMaxCorners(GetWorldRect(part), ref maxX, ref minX, ref maxY, ref minY);
        }
        offset = new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
        return new Vector2(maxX - minX, maxY - minY);
    }
}
