/*
 * Swaps the sprite on the SignImage child to match the building sign type, covering only the Green
 * and Red cases.
 */
using UnityEngine;

public class SignSprite : MonoBehaviour
{
    public Sprite SuccessSprite;
    public Sprite WarningSprite;

    public void SetImage(BuildingSign.SignType type)
    {
        // If no SignImage child is found, the sprite is left as it is.
        var icon = transform.FindDeepChild("SignImage");
        if (icon)
        {
            // Any other sign type leaves the current sprite unchanged.
            switch (type)
            {
                case BuildingSign.SignType.Green:
                    icon.GetComponent<SpriteRenderer>().sprite = SuccessSprite;
                    break;
                case BuildingSign.SignType.Red:
                    icon.GetComponent<SpriteRenderer>().sprite = WarningSprite;
                    break;
            }
        }
    }
}
