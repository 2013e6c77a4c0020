using UnityEngine;

/// <summary>
/// Gives a UI copy of a field object the size its sprite has on the screen.
/// </summary>
public class ImageToSpriteSizeFitter : MonoBehaviour
{
    public Vector2 size = new Vector2(100f, 100f);

    public void FitSize(RectTransform rect)
    {
        rect.sizeDelta = Vector2.Scale(size, transform.lossyScale);
    }
}
