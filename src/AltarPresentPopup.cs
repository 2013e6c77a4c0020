using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gift popup for an altar. It shows the rewards, picture, title and description. Purchase grants
/// the rewards, flies their icons and unlocks levels.
/// </summary>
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

	protected void FillRewardElements()
	{
		ItemSprites.ItemSpriteInfo[] sprites = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites;
		IEnumerable<ItemUIContainer> enumerable = base.transform.GetComponentsInChildren<ItemUIContainer>(true).Where((ItemUIContainer x) => x.Key == "awards");
		// num is the first reward not yet placed, and each container's loop resumes from it until
		// the container holds ItemsMax.
		int num = 0;
		foreach (ItemUIContainer item in enumerable)
		{
			int num2 = item.ItemsMax;
			Transform transform = item.transform;
			if (!transform)
			{
				continue;
			}
			foreach (Transform item2 in transform.transform)
			{
				Object.Destroy(item2.gameObject);
			}
			for (int i = num; i < mBuilding.RewardItems.Length && num2 > 0; i++)
			{
				InventoryPrefabItemInfo awardItem = mBuilding.RewardItems[i];
				// Rewards without a content prefab are skipped and not counted.
				GameObject item3 = ContentAssistant.main.GetItem(awardItem.ContentName);
				if (!item3)
				{
					continue;
				}
				num = i + 1;
				num2--;
				GameObject obj = Object.Instantiate(item3, transform.transform);
				// LaunchIcons later finds the reward icons through this FlyerTarget and its type.
				FlyerTarget flyerTarget = obj.AddComponent<FlyerTarget>();
				flyerTarget.flyerType = IconFlyer.GetFlyerType(awardItem.ItemID);
				Vector3 localScale = obj.transform.localScale;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = localScale;
				obj.name = awardItem.ItemID;
				TextMeshProUGUI componentInChildren = obj.GetComponentInChildren<TextMeshProUGUI>();
				if ((bool)componentInChildren)
				{
					componentInChildren.text = awardItem.Count.ToString();
				}
				ItemSprites.ItemSpriteInfo itemSpriteInfo = sprites.FirstOrDefault((ItemSprites.ItemSpriteInfo x) => x.ItemID == awardItem.ItemID);
				if (itemSpriteInfo != null)
				{
					UnityEngine.UI.Image component = obj.transform.FindDeepChild("Icon", true).GetComponent<UnityEngine.UI.Image>();
					component.sprite = itemSpriteInfo.SpriteRef;
				}
			}
		}
		foreach (ItemUIContainer item4 in enumerable)
		{
			item4.SetItemValues(mBuilding.RewardItems);
		}
	}

	protected void FillImage()
	{
		Transform transform = base.transform.FindDeepChild("ImageParent", false);
		if ((bool)transform)
		{
			foreach (Transform item in transform)
			{
				Object.Destroy(item.gameObject);
			}
		}
		// Any old image is cleared first. A new one is added only when both the parent and
		// PopupImage exist.
		if ((bool)transform && (bool)mBuilding.PopupImage)
		{
			GameObject gameObject = Object.Instantiate(mBuilding.PopupImage, transform);
			Vector3 localScale = gameObject.transform.localScale;
			gameObject.transform.localRotation = Quaternion.identity;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = localScale;
		}
		// Alpha is reapplied now that the image children have changed.
		SpriteAlpha[] componentsInChildren = GetComponentsInChildren<SpriteAlpha>();
		foreach (SpriteAlpha spriteAlpha in componentsInChildren)
		{
			spriteAlpha.ForceUpdateAlpha();
		}
	}

	protected void FillTextElements()
	{
		Transform transform = base.transform.FindDeepChild("DescriptionText", false);
		if ((bool)transform)
		{
			TextMeshProUGUI component = transform.GetComponent<TextMeshProUGUI>();
			if ((bool)component)
			{
				component.text = mBuilding.PopupDescription.GetText();
			}
		}
		transform = base.transform.FindDeepChild("TitleText", false);
		if ((bool)transform)
		{
			TextMeshProUGUI component2 = transform.GetComponent<TextMeshProUGUI>();
			if ((bool)component2)
			{
				component2.text = mBuilding.PopupTitle.GetText();
			}
		}
	}

	public virtual void Purchase()
	{
		if (!mBuilding || CPanel.uiAnimation > 0)
		{
			return;
		}
		// Icons fly only when the building actually grants the reward.
		bool flag = mBuilding.TryGiveReward();
		if (flag)
		{
			LaunchIcons();
		}
	}

	private void LaunchIcons()
	{
		// Buttons and global input stay off until CloseAfterDelay restores them after every flyer
		// has landed.
		UIAssistant.EnableButtons(this, false);
		ZXInteraction.SetGlobalInteraction(false, false);
		Transform transform = base.transform.FindDeepChild("AwardContainer", false);
		FlyerTarget[] componentsInChildren = transform.GetComponentsInChildren<FlyerTarget>();
		foreach (FlyerTarget flyerTarget in componentsInChildren)
		{
			// Icons whose counter is not on screen are left in the container.
			if (!(FlyerHelper.FindTarget(flyerTarget.flyerType) == null))
			{
				// The icon moves to the popup root so it leaves the container's layout before
				// flying.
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
				InventoryPrefabItemInfo inventoryPrefabItemInfo = mBuilding.RewardItems.FirstOrDefault((InventoryPrefabItemInfo x) => x.ItemID == itemName);
				if (inventoryPrefabItemInfo != null)
				{
					iconFlyer.inventoryValue = inventoryPrefabItemInfo.Count;
				}
				iconFlyer.LaunchStraight(0f, null);
			}
		}
		StartCoroutine(CloseAfterDelay());
	}

	private IEnumerator CloseAfterDelay()
	{
		// This waits on the global flyer count, so flyers from elsewhere also delay the close.
		while (IconFlyer.FlyerCount > 0 || CPanel.uiAnimation > 0)
		{
			yield return 0;
		}
		UIAssistant.EnableButtons(this, true);
		UIAssistant.main.ShowPreviousPage();
		// The building is finished and levels are unlocked before saving, so the saved inventory
		// includes them. Input returns last.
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
			// The building is passed in so the coroutine keeps it once the page transition ends
			// and it can call ShowOnPopupClose.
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

	public void OrientationChanged(bool visible)
	{
		if (visible)
		{
			SetBuilding(mBuilding);
		}
	}
}
