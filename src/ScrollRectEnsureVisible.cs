using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls its list so an item stands in the middle.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : MonoBehaviour
{
    public RectTransform centered;

    public void CenterOnItem(RectTransform item, Action onDone)
    {
        var scroll = GetComponent<ScrollRect>();
        int count = scroll.content.childCount;
        scroll.verticalNormalizedPosition = count > 1 ? 1f - item.GetSiblingIndex() / (float)(count - 1) : 1f;
        centered = item;
        if (onDone != null)
        {
            onDone();
        }
    }
}
