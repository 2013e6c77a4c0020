/*
 * Inspector-set content for a YourPresentPopupBase: title and description texts, rewards, an image
 * and a claim callback.
 */
using UnityEngine.Events;
using UnityEngine;

public class YourPresentPopupData : MonoBehaviour
{
    public LocalizedField PopupTitle1;
    public LocalizedField PopupTitle2;
    public LocalizedField PopupDescription;
    public InventoryItemInfo[] RewardItems;

    public GameObject PopupImage;

    public UnityEvent GotItEvent;
}
