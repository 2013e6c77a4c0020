/*
 * Fills an altar chest popup from an AltarBuilding and handles buying, opening and closing the
 * chest. SetBuilding clones one icon per reward into each "resources" container and passes the
 * rewards to the "resources" and "awards" containers. It also shows the first price and colours it
 * by whether the player can afford it. Purchase takes the price from the local profile and opens
 * the chest; if the player cannot afford it, it pulses the price and opens the coin-buying page.
 * OKButtonPressed flies the reward icons out and saves the profile once they land. Both closing
 * paths run only while CPanel.uiAnimation is zero, and both clear mBuilding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class AltarChestPopup : MonoBehaviour, IOrientationUpdateListener
{
	public GameObject ItemPrefab;

	private AltarBuilding mBuilding;

	/// <summary>
	/// A null building is ignored, so a rebuild after a close (mBuilding cleared) leaves the popup
	/// as it is.
	/// </summary>
	public void SetBuilding(AltarBuilding building)
	{
		if (building == null)
		{
			return;
		}
		mBuilding = building;
		// The query is deferred, so each loop below searches the children again, inactive ones
		// included.
		IEnumerable<ItemUIContainer> resourceContainers = from x in base.transform.GetComponentsInChildren<ItemUIContainer>(true)
			where x.Key == "resources"
			select x;
		ItemSprites.ItemSpriteInfo[] sprites = ContentAssistant.main.GetPrefab<ItemSprites>("RewardItemSprites").Sprites;
		foreach (ItemUIContainer container in resourceContainers)
		{
			if (ItemPrefab && container.transform)
			{
				foreach (Transform oldIcon in container.transform)
				{
					UnityEngine.Object.Destroy(oldIcon.gameObject);
				}
				foreach (InventoryPrefabItemInfo reward in mBuilding.RewardItems)
				{
					GameObject icon = UnityEngine.Object.Instantiate(ItemPrefab, container.transform);
					// Centres the icon in the container while keeping the prefab's own local
					// scale.
					Vector3 localScale = icon.transform.localScale;
					icon.transform.localPosition = Vector3.zero;
					icon.transform.localScale = localScale;
					// The ItemID name lets MoveRewardsToTargetsRoutine find this icon with
					// Find(reward.ItemID).
					icon.name = reward.ItemID;
					TextMeshProUGUI countText = icon.GetComponentInChildren<TextMeshProUGUI>();
					if (countText)
					{
						countText.text = reward.Count.ToString();
					}
					// A reward with no sprite entry keeps the prefab's default image.
					ItemSprites.ItemSpriteInfo itemSpriteInfo = sprites.FirstOrDefault(x => x.ItemID == reward.ItemID);
					if (itemSpriteInfo != null)
					{
						UnityEngine.UI.Image iconImage = icon.transform.FindDeepChild("Icon", true).GetComponent<UnityEngine.UI.Image>();
						iconImage.sprite = itemSpriteInfo.SpriteRef;
					}
				}
			}
		}
		foreach (ItemUIContainer container in resourceContainers)
		{
			container.SetItemValues(mBuilding.RewardItems);
		}
		IEnumerable<ItemUIContainer> awardContainers = from x in base.transform.GetComponentsInChildren<ItemUIContainer>(true)
			where x.Key == "awards"
			select x;
		foreach (ItemUIContainer container in awardContainers)
		{
			container.SetItemValues(mBuilding.RewardItems);
		}
		Transform priceTransform = base.transform.FindDeepChild("PriceText", false);
		if (priceTransform)
		{
			TextMeshProUGUI priceText = priceTransform.GetComponent<TextMeshProUGUI>();
			// Only the first price entry is shown; for PriceItems [{seed,50},{gem,3}] the text
			// reads "50".
			if (mBuilding.PriceItems.Length > 0)
			{
				priceText.text = mBuilding.PriceItems[0].Count.ToString();
			}
			if (!mBuilding.IsEnoughResources)
			{
				priceText.color = Color.red;
			}
			else
			{
				priceText.color = Color.yellow;
			}
		}
	}

	public void OpenChest()
	{
		Transform chest = base.transform.FindDeepChild("Chest", false);
		if (chest)
		{
			chest.GetComponent<Animator>().SetTrigger("OpenChest");
		}
	}

	/// <summary>
	/// Puts the building back to its closed-chest state and grants nothing.
	/// </summary>
	public void ClosePopup()
	{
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
		foreach (InventoryPrefabItemInfo reward in mBuilding.RewardItems)
		{
			// Find looks only at the grid's direct children.
			Transform icon = itemsGrid.transform.Find(reward.ItemID);
			if (!icon)
			{
				itemCount--;
				continue;
			}
			// The holder sits under the BaseUI object at the icon's world position, and the icon
			// moves into it so it travels with the flyer.
			GameObject holder = new GameObject();
			holder.AddComponent<RectTransform>();
			holder.transform.parent = GameObject.FindGameObjectWithTag("BaseUI").transform;
			holder.transform.position = icon.position;
			IconFlyer iconFlyer = holder.AddComponent<IconUIFlyer>();
			iconFlyer.core = icon.gameObject;
			iconFlyer.SetFlyerType(icon.name);
			iconFlyer.inventoryName = icon.name;
			iconFlyer.inventoryValue = reward.Count;
			icon.parent = holder.transform;
			ZXExtensions.SetLayerRecursively(holder, LayerMask.NameToLayer("UI"));
			iconFlyer.LaunchStraight(0.5f, delegate
			{
				itemCount--;
			});
			// The gold counter target, if present, refreshes after each launch.
			FlyerTarget flyerTarget = FlyerHelper.FindTarget(IconFlyer.FlyerType.Gold);
			if (flyerTarget)
			{
				flyerTarget.Label.GetComponent<ItemCounter>().Refresh();
			}
		}
		// Polls once per frame until every launched flyer has run its callback.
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
		if (mBuilding.IsEnoughResources)
		{
			foreach (InventoryItemInfo price in mBuilding.PriceItems)
			{
				// Each price entry is subtracted from the local profile only after
				// IsEnoughResources confirmed it can be paid.
				ProfileAssistant.main.local_profile[price.ItemID] -= price.Count;
			}
			ItemCounter.RefreshAll();
			OpenChest();
			mBuilding.ObtainReward();
		}
		else if (CPanel.uiAnimation == 0)
		{
			Transform priceTransform = base.transform.FindDeepChild("PriceText", false);
			if (priceTransform)
			{
				TextMeshProUGUI priceText = priceTransform.GetComponent<TextMeshProUGUI>();
				Vector3 localScale = priceText.transform.localScale;
				// Scales the price up to 1.2 over 0.2 s, then back to its stored scale after a 0.2
				// s delay.
				iTween.ScaleTo(priceText.gameObject, iTween.Hash("time", 0.2f, "scale", new Vector3(1.2f, 1.2f, 1f), "easeType", iTween.EaseType.linear));
				iTween.ScaleTo(priceText.gameObject, iTween.Hash("delay", 0.2f, "time", 0.2f, "scale", localScale, "easeType", iTween.EaseType.linear));
			}
			// First throws if no price entry has ItemID "seed"; that entry's count is handed to
			// the coin page.
			GoldEnoughCounter.Price = mBuilding.PriceItems.First(x => x.ItemID == "seed").Count;
			UIAssistant.main.ShowPage("win_BuyCoins", false, true);
		}
	}

	public void OrientationChanged(bool visible)
	{
		if (visible)
		{
			SetBuilding(mBuilding);
		}
	}
}
