/*
 * Shows an altar present popup for an AltarBuilding and hands out its reward. SetBuilding fills
 * the award icons, the building's popup image and the title and description; subclasses can
 * override it along with Purchase. Purchase asks the building for the reward and, on success,
 * launches the award icons that have an on-screen target as flyers and locks interaction. Once the
 * flyers and UI animation finish, the popup closes, marks the building done, tries to open levels
 * and saves the inventory. ClosePopup goes back a page and lets the building react once the
 * animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AltarPresentPopup : MonoBehaviour, IOrientationUpdateListener
{
	protected AltarBuilding mBuilding;

	public virtual void SetBuilding(AltarBuilding building)
	{
		if (building == null)
		{
			return;
		}
		mBuilding = building;
		FillRewardElements();
		FillImage();
		FillTextElements();
	}

	/// <summary>
	/// Spreads rewards across "awards" containers in order, up to each container's ItemsMax. With 5
	/// rewards and two containers of ItemsMax 3, the first gets rewards 0–2 (nextReward = 3) and
	/// the second gets 3–4.
	/// </summary>
	protected void FillRewardElements()
	{
		ItemSprites.ItemSpriteInfo[] sprites = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites;
		IEnumerable<ItemUIContainer> awardContainers = base.transform.GetComponentsInChildren<ItemUIContainer>(true).Where(x => x.Key == "awards");
		// nextReward is the first reward not yet placed, and each container's loop resumes from it
		// until the container holds ItemsMax.
		int nextReward = 0;
		foreach (ItemUIContainer container in awardContainers)
		{
			int freeSlots = container.ItemsMax;
			if (!container.transform)
			{
				continue;
			}
			foreach (Transform oldIcon in container.transform)
			{
				Object.Destroy(oldIcon.gameObject);
			}
			for (int i = nextReward; i < mBuilding.RewardItems.Length && freeSlots > 0; i++)
			{
				InventoryPrefabItemInfo awardItem = mBuilding.RewardItems[i];
				GameObject template = ContentAssistant.main.GetItem(awardItem.ContentName);
				// A reward with no content template is skipped without using a slot.
				if (!template)
				{
					continue;
				}
				nextReward = i + 1;
				freeSlots--;
				GameObject icon = Object.Instantiate(template, container.transform);
				// These FlyerTarget components are what LaunchIcons later finds and turns into
				// flyers.
				FlyerTarget flyerTarget = icon.AddComponent<FlyerTarget>();
				flyerTarget.flyerType = IconFlyer.GetFlyerType(awardItem.ItemID);
				Vector3 localScale = icon.transform.localScale;
				icon.transform.localPosition = Vector3.zero;
				icon.transform.localScale = localScale;
				icon.name = awardItem.ItemID;
				TextMeshProUGUI countText = icon.GetComponentInChildren<TextMeshProUGUI>();
				if (countText)
				{
					countText.text = awardItem.Count.ToString();
				}
				ItemSprites.ItemSpriteInfo itemSpriteInfo = sprites.FirstOrDefault(x => x.ItemID == awardItem.ItemID);
				if (itemSpriteInfo != null)
				{
					UnityEngine.UI.Image iconImage = icon.transform.FindDeepChild("Icon", true).GetComponent<UnityEngine.UI.Image>();
					iconImage.sprite = itemSpriteInfo.SpriteRef;
				}
			}
		}
		// Every container receives the full reward list, not just the items placed in it.
		foreach (ItemUIContainer container in awardContainers)
		{
			container.SetItemValues(mBuilding.RewardItems);
		}
	}

	protected void FillImage()
	{
		Transform imageParent = base.transform.FindDeepChild("ImageParent", false);
		if (imageParent)
		{
			foreach (Transform oldImage in imageParent)
			{
				Object.Destroy(oldImage.gameObject);
			}
		}
		// The old image is always cleared, but a new one is only added when the building has a
		// PopupImage; it keeps its scale but is reset to the parent's origin and rotation.
		if (imageParent && mBuilding.PopupImage)
		{
			GameObject image = Object.Instantiate(mBuilding.PopupImage, imageParent);
			Vector3 localScale = image.transform.localScale;
			image.transform.localRotation = Quaternion.identity;
			image.transform.localPosition = Vector3.zero;
			image.transform.localScale = localScale;
		}
		// Only active SpriteAlpha components are refreshed, the new image included.
		foreach (SpriteAlpha spriteAlpha in GetComponentsInChildren<SpriteAlpha>())
		{
			spriteAlpha.ForceUpdateAlpha();
		}
	}

	protected void FillTextElements()
	{
		// Each text is optional; a missing child or component leaves it untouched.
		Transform textTransform = base.transform.FindDeepChild("DescriptionText", false);
		if (textTransform)
		{
			TextMeshProUGUI description = textTransform.GetComponent<TextMeshProUGUI>();
			if (description)
			{
				description.text = mBuilding.PopupDescription.GetText();
			}
		}
		textTransform = base.transform.FindDeepChild("TitleText", false);
		if (textTransform)
		{
			TextMeshProUGUI title = textTransform.GetComponent<TextMeshProUGUI>();
			if (title)
			{
				title.text = mBuilding.PopupTitle.GetText();
			}
		}
	}

	public virtual void Purchase()
	{
		// Ignored with no building or while UI animation runs; icons launch only if TryGiveReward
		// succeeds.
		if (!mBuilding || CPanel.uiAnimation > 0)
		{
			return;
		}
		if (mBuilding.TryGiveReward())
		{
			LaunchIcons();
		}
	}

	private void LaunchIcons()
	{
		// Buttons and global interaction stay off until CloseAfterDelay turns them back on.
		UIAssistant.EnableButtons(this, false);
		ZXInteraction.SetGlobalInteraction(false, false);
		Transform awardContainer = base.transform.FindDeepChild("AwardContainer", false);
		foreach (FlyerTarget flyerTarget in awardContainer.GetComponentsInChildren<FlyerTarget>())
		{
			// Icons whose flyer type has no on-screen target stay in the popup.
			if (FlyerHelper.FindTarget(flyerTarget.flyerType) != null)
			{
				// Reparenting takes the icon out of the container's layout before it flies.
				flyerTarget.transform.SetParent(base.transform);
				IconFlyer iconFlyer = flyerTarget.gameObject.AddComponent<IconUIFlyer>();
				iconFlyer.transform.position = flyerTarget.transform.position;
				iconFlyer.transform.localScale = flyerTarget.transform.localScale;
				iconFlyer.core = iconFlyer.gameObject;
				iconFlyer.flyerType = flyerTarget.flyerType;
				iconFlyer.flyerSource = flyerTarget;
				iconFlyer.ScaleInApproaching = false;
				ZXExtensions.SetLayerRecursively(iconFlyer.gameObject, LayerMask.NameToLayer("UI"));
				string itemName = iconFlyer.GetInventoryName();
				// The flyer carries the count of the first reward whose ItemID matches.
				InventoryPrefabItemInfo reward = mBuilding.RewardItems.FirstOrDefault(x => x.ItemID == itemName);
				if (reward != null)
				{
					iconFlyer.inventoryValue = reward.Count;
				}
				iconFlyer.LaunchStraight(0f, null);
			}
		}
		StartCoroutine(CloseAfterDelay());
	}

	private IEnumerator CloseAfterDelay()
	{
		// FlyerCount is global, so flyers launched elsewhere also delay the close.
		while (IconFlyer.FlyerCount > 0 || CPanel.uiAnimation > 0)
		{
			yield return 0;
		}
		UIAssistant.EnableButtons(this, true);
		UIAssistant.main.ShowPreviousPage();
		mBuilding.Done(true);
		mBuilding.TryOpenLevels();
		ProfileAssistant.main.SaveUserInventory();
		ZXInteraction.SetGlobalInteraction(true, false);
	}

	public void ClosePopup()
	{
		if (CPanel.uiAnimation == 0)
		{
			UIAssistant.main.ShowPreviousPage();
			// The building is passed in, so the coroutine keeps the value current at close time.
			MEC.Timing.RunCoroutine(ClosePopupCoroutine(mBuilding));
		}
	}

	private IEnumerator<float> ClosePopupCoroutine(AltarBuilding building)
	{
		while (CPanel.uiAnimation > 0)
		{
			yield return 0f;
		}
		building.ShowOnPopupClose();
	}

	/// <summary>
	/// On becoming visible, the popup is refilled from the stored building.
	/// </summary>
	public void OrientationChanged(bool visible)
	{
		if (visible)
		{
			SetBuilding(mBuilding);
		}
	}
}
