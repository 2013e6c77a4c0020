/*
 * Shows a bonus building's first reward item with its sprite and count, along with the building's
 * title and description. Purchase closes the popup, grants the reward through the building and
 * clears the bonus tutorial event. SetBuilding must run first, because Purchase does nothing
 * without a building.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class BonusPresentPopup : MonoBehaviour
{
	BonusBuilding mBuilding;

	public BonusPresentPopup()
	{ }
	public void SetBuilding(BonusBuilding building)
	{
		mBuilding = building;
        // The reward sprite is found by ItemID in the sprite table of the RewardItemSprites
        // prefab.
        ItemSprites.ItemSpriteInfo[] itemSpriteInfos = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites;
        // reward
        Transform reward = transform.FindDeepChild("AwardItem", false);
        if (reward)
        {
            Transform rewardIcon = reward.Find("Icon");
            // Only the first reward item is displayed. With an empty reward list, the icon and
            // count keep whatever they showed before.
            if (mBuilding.RewardItems.Length > 0)
            {
                InventoryItemInfo info = mBuilding.RewardItems[0];
                Image image = rewardIcon.GetComponent<Image>();
                ItemSprites.ItemSpriteInfo itemSprite = itemSpriteInfos.FirstOrDefault(x => x.ItemID == info.ItemID);
                if (image)
                {
                    image.sprite = itemSprite.SpriteRef;
                }
                TextMeshProUGUI countText = reward.GetComponentInChildren<TextMeshProUGUI>();
                if (countText)
                {
                    countText.text = info.Count.ToString();
                }
            }
        }

        // title
        Transform title = transform.FindDeepChild("TitleText", false);
        if (title)
        {
            TextMeshProUGUI titleText = title.GetComponent<TextMeshProUGUI>();
            if (titleText)
            {
                titleText.text = mBuilding.PopupTitle.GetText();
            }
        }
        // description
        Transform description = transform.FindDeepChild("DescriptionText", false);
        if (description)
        {
            TextMeshProUGUI descriptionText = description.GetComponent<TextMeshProUGUI>();
            if (descriptionText)
            {
                descriptionText.text = mBuilding.PopupDescription.GetText();
            }
        }
    }
	public void Purchase()
	{
        // Ignored without a building or while a UI animation runs. The page is left first, and the
        // building's Purchase runs only when TryGiveReward succeeds.
        if (!mBuilding || CPanel.uiAnimation > 0)
			return;

		UIAssistant.main.ShowPreviousPage();
        if (mBuilding.TryGiveReward())
        {
            mBuilding.Purchase();
        }
        // погасить туториал
        MapEventAssistant.main.RemoveEvent(MapEventNames.GetBonusTutorial, true);
    }
}
