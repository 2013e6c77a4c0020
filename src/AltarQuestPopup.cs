/*
 * Quest variant of the altar present popup. SetBuilding fills the image, the texts and a single
 * price slot. Purchase tries to give the building's reward and, on success, stores the Finished
 * state in the saved profile, closes the popup and fires the unlock event.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;



public class AltarQuestPopup : AltarPresentPopup
{
	public override void SetBuilding(AltarBuilding building)
	{
		if (building == null)
		{
			return;
		}
		mBuilding = building;

		FillImage();
		FillTextElements();
		FillPriceElements();
	}

	protected void FillPriceElements()
	{
		ItemSprites.ItemSpriteInfo[] sprites = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites;

		Transform t = ZXExtensions.FindDeepChild(transform, "PriceItem", false);
		if (t)
		{
			Transform iconT = t.Find("Icon");

			// Only the first price item is shown. With none, the slot keeps what it already had.
			if (mBuilding.PriceItems.Length > 0)
			{
				InventoryItemInfo item = mBuilding.PriceItems[0];

				var image = iconT.GetComponent<Image>();
				ItemSprites.ItemSpriteInfo spriteInfo = sprites.FirstOrDefault(x => x.ItemID == item.ItemID);
				if (image)
				{
					image.sprite = spriteInfo.SpriteRef;
				}

				TextMeshProUGUI tmp = t.GetComponentInChildren<TextMeshProUGUI>();
				if (tmp)
				{
					tmp.text = item.Count.ToString();
				}
			}
		}
	}
	
	public override void Purchase()
	{
		// Does nothing without a building or while a UI animation runs.
		if (!mBuilding || CPanel.uiAnimation > 0) return;
	
		// If the reward cannot be given, no state changes.
		if (!mBuilding.TryGiveReward())
		{
			return;
		}

		mBuilding.State = BuildingState.Finished;
		// The profile copy is updated before saving, so Finished persists.
		ProfileAssistant.main.local_profile.buildings[mBuilding.name].State = mBuilding.State;
		ProfileAssistant.main.SaveUserInventory();

		UIAssistant.main.RemoveTopPageFromStack();

		mBuilding.UnlockModeEvent.Invoke();
	}
}
