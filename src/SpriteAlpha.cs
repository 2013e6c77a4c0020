using UnityEngine;

/// <summary>
/// One alpha for all the sprites of an object.
/// </summary>
public class SpriteAlpha : MonoBehaviour
{
    [SerializeField]
    float alpha = 1f;

    public float Alpha
    {
        get { return alpha; }
        set
        {
            alpha = value;
            ForceUpdateAlpha();
        }
    }

    public void ForceUpdateAlpha()
    {
        foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
        {
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
        }
    }
}
