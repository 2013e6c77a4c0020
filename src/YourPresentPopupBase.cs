/*
 * Drives a reward popup. SetData stores a YourPresentPopupData and fills the award icon and count,
 * the image, and the title and description texts. Purchase credits every reward to the local
 * profile, then turns each award icon into a flyer animation while buttons and global interaction
 * are off. A coroutine waits for the flyers to finish before leaving the page, invoking
 * GotItEvent, saving and restoring input.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class YourPresentPopupBase : MonoBehaviour, IOrientationUpdateListener
{
    protected YourPresentPopupData mData = null;

    public virtual void SetData(YourPresentPopupData data)
    {
        // Null keeps the previous data, so OrientationChanged on a popup that was never given data
        // does nothing.
        if (data == null) return;
        mData = data;
        FillRewardElements();
        FillImage();
        FillTextElements();
    }

    protected void FillRewardElements()
    {
        ItemSprites.ItemSpriteInfo[] spritesInfo = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites;
        var container = this.transform.FindDeepChild("AwardContainer");
        // Re-shows the award icons that LaunchIcons hid on an earlier claim.
        foreach (Transform child in container)
            child.gameObject.SetActive(true);
        var awardItemTr = this.transform.FindDeepChild("AwardItem");
        if(awardItemTr)
        {
            var iconTr = awardItemTr.Find("Icon");
            // Only the first reward is shown on the AwardItem element; further rewards are still
            // credited by Purchase.
            if(mData.RewardItems.Length > 0)
            {
                var itemInfo = mData.RewardItems[0];
                var icon = iconTr.GetComponent<Image>();
                var currentItemInfo = spritesInfo.FirstOrDefault(x => x.ItemID == itemInfo.ItemID);
                if (icon)
                {
                    icon.sprite = currentItemInfo.SpriteRef;
                }
                var txt = awardItemTr.GetComponentInChildren<TextMeshProUGUI>();
                if(txt)
                {
                    txt.text = itemInfo.Count.ToString();
                }
            }
        }
    }

    protected void FillImage()
    {
        var imageParent = this.transform.FindDeepChild("ImageParent");
        // Old children are destroyed first, so a refill does not stack images. The clone keeps its
        // own scale but is centred and unrotated.
        if (imageParent)
            foreach (Transform child in imageParent)
                Destroy(child.gameObject);
        if (imageParent && mData.PopupImage)
        {
            var imageObj = Instantiate(mData.PopupImage, imageParent);
            var scale = imageObj.transform.localScale;
            imageObj.transform.localRotation = Quaternion.identity;
            imageObj.transform.localPosition = Vector3.zero;
            imageObj.transform.localScale = scale;
        }
    }
    protected virtual void FillTextElements()
    {
        var titleTr = this.transform.FindDeepChild("TitleText");
        if (titleTr)
        {
            var txt = titleTr.GetComponent<TextMeshProUGUI>();
            if(txt)
            {
                // The two title fields are joined with no separator.
                txt.text = mData.PopupTitle1.GetText() + mData.PopupTitle2.GetText();
            }
        }
        var descriptionTr = this.transform.FindDeepChild("DescriptionText");
        if (descriptionTr)
        {
            var txt = descriptionTr.GetComponent<TextMeshProUGUI>();
            if (txt)
            {
                txt.text = mData.PopupDescription.GetText();
            }
        }
    }

    public virtual void Purchase()
    {
        // mData is a Unity object, so this also stops when the data component was destroyed. A
        // running UI animation also blocks the claim.
        if (!mData || CPanel.uiAnimation > 0) return;
        foreach(var reward in mData.RewardItems)
        {
            // Rewards are credited before the flight animation, but they are saved only after it
            // ends, in CloseAfterDelayCoroutine.
            ProfileAssistant.main.RealLocalProfile[reward.ItemID] += reward.Count;
            ProfileAssistant.main.RealLocalProfile.inventoryItemsActivator.ActivateExistanceItem(reward.ItemID);
        }
        LaunchIcons();
    }

    private void LaunchIcons()
    {
        UIAssistant.EnableButtons(this, false);
        ZXInteraction.SetGlobalInteraction(false, false);
        var container = this.transform.FindDeepChild("AwardContainer");
        var targets = container.GetComponentsInChildren<FlyerTarget>();
        foreach(var target in targets)
        {
            var iconObj = Object.Instantiate(target.gameObject, this.transform);
            IconFlyer flyer = iconObj.AddComponent<IconUIFlyer>();
            flyer.transform.position = target.transform.position;
            flyer.transform.localScale = target.transform.localScale;
            
            flyer.core = flyer.gameObject;
            flyer.flyerType = target.flyerType;
            // The lowercased object name serves as the inventory name. The count comes from the
            // reward whose ItemID equals what GetInventoryName returns.
            flyer.inventoryName = target.name.ToLower();
            flyer.flyerSource = target;
            flyer.ScaleInApproaching = false;
            ZXExtensions.SetLayerRecursively(flyer.gameObject, LayerMask.NameToLayer("UI"));
            var itemName = flyer.GetInventoryName();
            var itemInfo = mData.RewardItems.FirstOrDefault(x => x.ItemID == itemName);
            if (itemInfo != null)
                flyer.inventoryValue = itemInfo.Count;
            // The original is hidden so only the flying clone shows; FillRewardElements shows it
            // again.
            target.gameObject.SetActive(false);
            flyer.LaunchStraight(0f, null);
        }
        StartCoroutine(CloseAfterDelayCoroutine());
    }

    /// <summary>
    /// Polls once per frame until no IconFlyer is counted and no CPanel animation runs; only then
    /// is input restored and the page left.
    /// </summary>
    private IEnumerator CloseAfterDelayCoroutine()
    {
        while (IconFlyer.FlyerCount > 0 || CPanel.uiAnimation > 0) yield return 0;
        UIAssistant.EnableButtons(this, true);
        UIAssistant.main.ShowPreviousPage();
        if (mData.GotItEvent != null)
            mData.GotItEvent.Invoke();
        ProfileAssistant.main.SaveUserInventory();
        ZXInteraction.SetGlobalInteraction(true, false);
    }

    public void OrientationChanged(bool visible)
    {
        if (visible)
            SetData(mData);
    }
}
