using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Chest popup for an altar. It lists the building's rewards and shows the first price. Purchase
/// spends the price and opens the chest, and OK flies the reward icons to their counters.
/// </summary>
public class AltarChestPopup : MonoBehaviour, IOrientationUpdateListener
{
	public GameObject ItemPrefab;

	private AltarBuilding mBuilding;

	public void SetBuilding(AltarBuilding building)
	{
		// A null building is ignored and the previous one is kept. After a close clears mBuilding,
		// OrientationChanged does nothing.
		if (building == null)
		{
			return;
		}
		mBuilding = building;
		// This is a deferred query, so each loop below runs GetComponentsInChildren again,
		// inactive children included.
		IEnumerable<ItemUIContainer> enumerable = from x in base.transform.GetComponentsInChildren<ItemUIContainer>(true)
			where x.Key == "resources"
			select x;
		ItemSprites.ItemSpriteInfo[] sprites = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites;
		foreach (ItemUIContainer item in enumerable)
		{
			Transform transform = item.transform;
			if ((bool)ItemPrefab && transform)
			{
				// Old icons are removed first, so calling this again on an orientation change does
				// not stack duplicates.
				foreach (Transform item2 in transform.transform)
				{
					UnityEngine.Object.Destroy(item2.gameObject);
				}
				InventoryPrefabItemInfo[] rewardItems = mBuilding.RewardItems;
				foreach (InventoryPrefabItemInfo inventoryPrefabItemInfo in rewardItems)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(ItemPrefab, transform.transform);
					Vector3 localScale = gameObject.transform.localScale;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = localScale;
					// The icon is named by ItemID. MoveRewardsToTargetsRoutine finds it by that
					// name and uses it as the flyer type and inventory name.
					gameObject.name = inventoryPrefabItemInfo.ItemID;
					TextMeshProUGUI componentInChildren = gameObject.GetComponentInChildren<TextMeshProUGUI>();
					if ((bool)componentInChildren)
					{
						componentInChildren.text = inventoryPrefabItemInfo.Count.ToString();
					}
					// With no matching sprite, the icon keeps the prefab's default image.
					ItemSprites.ItemSpriteInfo itemSpriteInfo = sprites.FirstOrDefault((ItemSprites.ItemSpriteInfo x) => x.ItemID == inventoryPrefabItemInfo.ItemID);
					if (itemSpriteInfo != null)
					{
						UnityEngine.UI.Image component = gameObject.transform.FindDeepChild("Icon", true).GetComponent<UnityEngine.UI.Image>();
						component.sprite = itemSpriteInfo.SpriteRef;
					}
				}
			}
		}
		foreach (ItemUIContainer item3 in enumerable)
		{
			item3.SetItemValues(mBuilding.RewardItems);
		}
		IEnumerable<ItemUIContainer> enumerable2 = from x in base.transform.GetComponentsInChildren<ItemUIContainer>(true)
			where x.Key == "awards"
			select x;
		foreach (ItemUIContainer item4 in enumerable2)
		{
			item4.SetItemValues(mBuilding.RewardItems);
		}
		Transform transform2 = base.transform.FindDeepChild("PriceText", false);
		if ((bool)transform2)
		{
			TextMeshProUGUI component2 = transform2.GetComponent<TextMeshProUGUI>();
			// Only the first price item is shown. An empty price list leaves the text unchanged.
			if (mBuilding.PriceItems.Length > 0)
			{
				InventoryItemInfo inventoryItemInfo = mBuilding.PriceItems[0];
				component2.text = inventoryItemInfo.Count.ToString();
			}
			if (!mBuilding.IsEnoughResources)
			{
				component2.color = Color.red;
			}
			else
			{
				component2.color = Color.yellow;
			}
		}
	}

	public void OpenChest()
	{
		Transform transform = base.transform.FindDeepChild("Chest", false);
		if ((bool)transform)
		{
			Animator component = transform.GetComponent<Animator>();
			component.SetTrigger("OpenChest");
		}
	}

	public void ClosePopup()
	{
		// Clicks are ignored while a UI transition is running.
		if (CPanel.uiAnimation == 0)
		{
			UIAssistant.main.ShowPreviousPage();
			mBuilding.ShowClosedChestAgain();
			mBuilding = null;
		}
	}

	public void OKButtonPressed()
	{
		if (CPanel.uiAnimation == 0)
		{
			// The routine reads mBuilding before its first yield, so it has to start before
			// mBuilding is cleared below.
			MoveRewardsToTargets();
			UIAssistant.main.ShowPreviousPage();
			mBuilding.ShowOpenedChest();
			mBuilding = null;
		}
	}

	private void MoveRewardsToTargets()
	{
		MEC.Timing.RunCoroutine(MoveRewardsToTargetsRoutine());
	}

	private IEnumerator<float> MoveRewardsToTargetsRoutine()
	{
		// The count starts at the number of rewards and drops as each flyer lands, or at once for a
		// reward with no icon. The profile is written once it reaches zero.
		int itemCount = mBuilding.RewardItems.Length;
		UnityEngine.UI.GridLayoutGroup itemsGrid = GetComponentInChildren<UnityEngine.UI.GridLayoutGroup>();
		InventoryPrefabItemInfo[] rewardItems = mBuilding.RewardItems;
		foreach (InventoryPrefabItemInfo inventoryPrefabItemInfo in rewardItems)
		{
			Transform transform = itemsGrid.transform.Find(inventoryPrefabItemInfo.ItemID);
			if (!transform)
			{
				itemCount--;
				continue;
			}
			// Each icon moves into a new holder under the BaseUI object, so it no longer depends
			// on the popup hierarchy the page is leaving.
			GameObject gameObject = new GameObject();
			gameObject.AddComponent<RectTransform>();
			GameObject gameObject2 = GameObject.FindGameObjectWithTag("BaseUI");
			gameObject.transform.parent = gameObject2.transform;
			gameObject.transform.position = transform.transform.position;
			IconFlyer iconFlyer = gameObject.AddComponent<IconUIFlyer>();
			iconFlyer.core = transform.gameObject;
			iconFlyer.SetFlyerType(transform.name);
			iconFlyer.inventoryName = transform.name;
			iconFlyer.inventoryValue = inventoryPrefabItemInfo.Count;
			transform.parent = gameObject.transform;
			ZXExtensions.SetLayerRecursively(gameObject, LayerMask.NameToLayer("UI"));
			iconFlyer.LaunchStraight(0.5f, delegate
			{
				itemCount--;
			});
			// The Gold counter is refreshed whatever the reward's type is.
			FlyerTarget flyerTarget = FlyerHelper.FindTarget(IconFlyer.FlyerType.Gold);
			if ((bool)flyerTarget)
			{
				ItemCounter component = flyerTarget.Label.GetComponent<ItemCounter>();
				component.Refresh();
			}
		}
		while (itemCount != 0)
		{
			yield return 0f;
		}
		UserProfileUtils.WriteLocalProfileOnDevice();
	}

	public void Purchase()
	{
		if (!mBuilding)
		{
			return;
		}
		// Resources are only deducted after this check. Otherwise the price pulses and the
		// buy-coins page opens.
		if (mBuilding.IsEnoughResources)
		{
			InventoryItemInfo[] priceItems = mBuilding.PriceItems;
			foreach (InventoryItemInfo inventoryItemInfo in priceItems)
			{
				ProfileAssistant.main.local_profile[inventoryItemInfo.ItemID] -= inventoryItemInfo.Count;
			}
			// Counters are refreshed after all deductions, so every one shows its new balance.
			ItemCounter.RefreshAll();
			OpenChest();
			mBuilding.ObtainReward();
		}
		else if (CPanel.uiAnimation == 0)
		{
			Transform transform = base.transform.FindDeepChild("PriceText", false);
			if ((bool)transform)
			{
				TextMeshProUGUI component = transform.GetComponent<TextMeshProUGUI>();
				// The scale is captured before tweening. The text grows to 1.2 over 0.2 s, then
				// returns after a 0.2 s delay, 0.4 s in total.
				Vector3 localScale = component.transform.localScale;
				iTween.ScaleTo(component.gameObject, iTween.Hash("time", 0.2f, "scale", new Vector3(1.2f, 1.2f, 1f), "easeType", iTween.EaseType.linear));
				iTween.ScaleTo(component.gameObject, iTween.Hash("delay", 0.2f, "time", 0.2f, "scale", localScale, "easeType", iTween.EaseType.linear));
			}
			// First throws if no price item has the ID "seed".
			int count = mBuilding.PriceItems.First((InventoryItemInfo x) => x.ItemID == "seed").Count;
			GoldEnoughCounter.Price = count;
			UIAssistant.main.ShowPage("win_BuyCoins", false, true);
		}
	}

	public void OrientationChanged(bool visible)
	{
		if (visible)
		{
			// The UI is rebuilt from the stored building when the popup becomes visible again.
			SetBuilding(mBuilding);
		}
	}
}
