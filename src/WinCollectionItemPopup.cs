/*
 * Fills the popup from a Building: the title and description come from its popup texts, falling
 * back to the object's name and an empty string when they are unset, and the image is a fresh copy
 * of its PopupImage.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The page of one collection item ("win_CollectionItem"): its title, description and image.
/// </summary>
public class WinCollectionItemPopup : MonoBehaviour
{
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    public Transform ImageContainer;

    public Building Item { get; private set; }

    public void SetCollectionItem(Building building)
    {
        Item = building;
        Title.text = building.PopupTitle != null ? building.PopupTitle.GetText() : building.name;
        Description.text = building.PopupDescription != null ? building.PopupDescription.GetText() : string.Empty;
        // Earlier images are removed first, so repeated calls don't stack them.
        foreach (Transform child in ImageContainer)
            Destroy(child.gameObject);
        if (building.PopupImage)
            Instantiate(building.PopupImage, ImageContainer);
    }
}
