/*
 * Fills an altar trade popup from an AltarBuilding and carries out the trade. SetBuilding shows
 * only the reward and price children whose lowercased names match an item ID, colours each price
 * by whether the player has it, swaps in the building's popup image and enables Buy only when
 * resources suffice. Purchase either opens a hint cloud or calls LaunchIcons. LaunchIcons deducts
 * the price from the local profile, flies the reward and price icons and starts CloseAfterDelay.
 * CloseAfterDelay waits for all flyers, returns to the previous page, finishes the building and
 * saves the inventory, and global interaction stays off from the launch until then.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class AltarTradingPopup : MonoBehaviour, IOrientationUpdateListener
{
    public DinaLabel hintText;
	public Color ColorYes = Color.white;
	public Color ColorNo = Color.red;

    AltarBuilding mBuilding;
	DialogCloud hintDialog;

	/// <summary>
	/// Re-enables every active child button each time the popup is shown, because Purchase disables
	/// them all before the icons fly.
	/// </summary>
	void OnEnable()
	{
        Button[] buttons = GetComponentsInChildren<Button>(false);
        foreach (Button button in buttons)
        {
            button.interactable = true;
        }
	}

    public void SetBuilding(AltarBuilding building)
	{
		// A null argument leaves the stored building untouched, which lets OrientationChanged
		// re-run this with mBuilding.
		if (building == null)
			return;
		mBuilding = building;
		if (mBuilding)
		{
			Transform rewardContainer = transform.FindDeepChild("AwardContainer", false);
			if (rewardContainer)
			{
				// Each child is matched by its lowercased name against ItemID, so a child named
				// "Gold" pairs with an item whose ID is "gold". Children with no matching item are
				// hidden.
				foreach (Transform rewardTransform in rewardContainer)
				{
					var item = mBuilding.RewardItems.FirstOrDefault(x => x.ItemID == rewardTransform.name.ToLower());
					if (item != null)
					{
						rewardTransform.gameObject.SetActive(true);
						TextMeshProUGUI rewardCounter = rewardTransform.GetComponentInChildren<TextMeshProUGUI>();
						rewardCounter.text = item.Count.ToString();
					}
					else
					{
						rewardTransform.gameObject.SetActive(false);
					}
				}
			}

            Transform priceContainer = transform.FindDeepChild("PriceContainer", false);
            if (priceContainer)
			{
                foreach (Transform priceTransform in priceContainer)
                {
                    var item = mBuilding.PriceItems.FirstOrDefault(x => x.ItemID == priceTransform.name.ToLower());
                    if (item != null)
                    {
                        priceTransform.gameObject.SetActive(true);
                        TextMeshProUGUI counter = priceTransform.GetComponentInChildren<TextMeshProUGUI>();
                        counter.text = item.Count.ToString();
                        // Each price count turns ColorYes when Building.ResourceExists accepts
                        // that item and count, and ColorNo otherwise, so shortfalls show per item.
                        counter.color = Building.ResourceExists(item.ItemID, item.Count) ? ColorYes : ColorNo;
                    }
                    else
                    {
                        priceTransform.gameObject.SetActive(false);
                    }
                }
            }

            // image
            Transform image = transform.FindDeepChild("ImageParent", false);
			if (image)
			{
                // Clears the image left by an earlier call before adding the new one. Unity defers
                // Destroy to the end of the frame, so removing children while iterating them here
                // does not disturb the loop.
                foreach (Transform t in image)
                {
                    Destroy(t.gameObject);
                }
				if (mBuilding.PopupImage)
				{
					GameObject o = Instantiate(mBuilding.PopupImage, image);
					// The prefab's local scale is read and set back while its local rotation and
					// position are reset to the ImageParent origin.
					Vector3 scale = o.transform.localScale;
					o.transform.localRotation = Quaternion.identity;
					o.transform.localPosition = Vector3.zero;
					o.transform.localScale = scale;
				}
			}

            // handle button and text accordingly
            Transform purchaseButtonTransform = transform.FindDeepChild("Buy", false);
            Transform notEnoughtHint = transform.FindDeepChild("NotEnoughResources", false);
			if (purchaseButtonTransform)
			{
				Button purchaseButton = purchaseButtonTransform.GetComponent<Button>();
                if (purchaseButton)
                {
					// The Buy button and the NotEnoughResources hint are set together, so exactly
					// one of "button interactable" and "hint visible" holds.
					if (mBuilding.IsEnoughResources)
					{
						purchaseButton.interactable = true;
						if (notEnoughtHint)
						{
							notEnoughtHint.gameObject.SetActive(false);
						}
					}
					else
					{
						purchaseButton.interactable = false;
						if (notEnoughtHint)
						{
							notEnoughtHint.gameObject.SetActive(true);
						}
					}
                }
			}

            // text and title
			Transform descriptionContainer = transform.FindDeepChild("DescriptionText", false);
			if (descriptionContainer)
			{
				TextMeshProUGUI description = descriptionContainer.GetComponent<TextMeshProUGUI>();
				if (description)
				{
					description.text = mBuilding.PopupDescription.GetText();
				}
			}
			descriptionContainer = transform.FindDeepChild("TitleText", false);
			if (descriptionContainer)
			{
				TextMeshProUGUI description = descriptionContainer.GetComponent<TextMeshProUGUI>();
				if (description)
				{
					description.text = mBuilding.PopupTitle.GetText();
				}
			}
		}
	}
	/// <summary>
	/// Handler for the Buy button, and it does nothing until SetBuilding has stored a building.
	/// With enough resources it locks every active button so the trade cannot be started again
	/// while icons fly. Otherwise it explains the shortfall in a dialog cloud.
	/// </summary>
	public void Purchase()
	{
        if (mBuilding != null)
		{
			if (mBuilding.IsEnoughResources)
			{
                Button[] buttons = GetComponentsInChildren<Button>(false);
                foreach (Button button in buttons)
                {
                    button.interactable = false;
                }

				LaunchIcons();
			}
			else
			{
                ShowDialogNotEnoughResourses();
			}
		}
	}
	void ShowDialogNotEnoughResourses()
	{
		// Input stays blocked while the cloud is up. DialogCloudWasHidden restores it when the
		// cloud's finish event fires, and AutoClose is off, so the cloud does not close by itself.
		ZXInteraction.SetGlobalInteraction(false);
		List<DialogCloudInfo> dialogs =
			new List<DialogCloudInfo>();
		DialogCloudInfo info = new DialogCloudInfo
		{
			Message = hintText.GetText()
		};
		dialogs.Add(info);
		hintDialog = DialogCloudAssistant.main.GetDialog(DefineDirectionAndOffset(), dialogs);
		hintDialog.OnFinishEvent += DialogCloudWasHidden;
		hintDialog.AutoClose = false;
		hintDialog.ShowDialog();
		Transform DialogTransform = transform.FindDeepChild("TraiderAnchor", false);
		// The cloud is placed after ShowDialog, at the TraiderAnchor child when one exists and
		// otherwise at the popup itself.
		hintDialog.transform.position = (DialogTransform ? DialogTransform.position : transform.position);
	}
	protected void DialogCloudWasHidden(DialogCloud dialog)
	{
		ZXInteraction.SetGlobalInteraction(true);
		// Detaches itself from the event, so this handler runs once for each subscription made in
		// ShowDialogNotEnoughResourses.
		dialog.OnFinishEvent -= DialogCloudWasHidden;
	}
	DialogCloudDirection DefineDirectionAndOffset()
	{
		// The layout counts as landscape only when width is strictly greater than height. A square
		// 1080x1080 screen therefore gets VeryBigUpWithRightTail.
		bool landscape = Screen.width > Screen.height;
		if (landscape)
		{
			return DialogCloudDirection.VeryBigRight;
		}
		else
		{
			return DialogCloudDirection.VeryBigUpWithRightTail;
		}
	}

	/// <summary>
	/// Each reward icon is cloned under the popup, hidden at its source and flown straight. Each
	/// matched price item is subtracted from the local profile before its icon is launched toward
	/// the FlyerHelper target for its flyer type. ItemCounter.RefreshAll then updates the displayed
	/// counts, and CloseAfterDelay finishes the trade once the flights end.
	/// </summary>
	void LaunchIcons()
	{
		ZXInteraction.SetGlobalInteraction(false);
		Transform rewardContainer = transform.FindDeepChild("AwardContainer", false);
		FlyerTarget[] flyerTargets = rewardContainer.GetComponentsInChildren<FlyerTarget>();
		foreach (FlyerTarget flyerTarget in flyerTargets)
		{ 
            var item = mBuilding.RewardItems.FirstOrDefault(x => x.ItemID == flyerTarget.name.ToLower());
			GameObject clone = Instantiate(flyerTarget.gameObject, transform);
			// The clone gets the reward's count as inventoryValue only when its child matched a
			// reward item. Its lowercased name becomes inventoryName in every case.
			IconFlyer flyer = clone.AddComponent<IconUIFlyer>();
            if (item != null)
                flyer.inventoryValue = item.Count;
            flyer.transform.position = flyerTarget.transform.position;
			flyer.transform.localScale = flyerTarget.transform.localScale;
			flyer.core = flyer.gameObject;
			flyer.flyerType = flyerTarget.flyerType;
			flyer.inventoryName = flyerTarget.name.ToLower();
			flyer.flyerSource = flyerTarget;
			flyer.ScaleInApproaching = false;
			flyer.gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI"));
			flyerTarget.gameObject.SetActive(false);
			flyer.LaunchStraight();
		}
		Transform priceContainer = transform.FindDeepChild("PriceContainer", false);
		flyerTargets = priceContainer.GetComponentsInChildren<FlyerTarget>();
		foreach (FlyerTarget flyerTarget in flyerTargets)
		{
			var item = mBuilding.PriceItems.FirstOrDefault(x => x.ItemID == flyerTarget.name.ToLower());
			if (item != null)
			{
				// The price leaves the profile at launch time. The inventory is saved only later,
				// in CloseAfterDelay, after the flights end.
				ProfileAssistant.main.local_profile[item.ItemID] -= item.Count;
			}
            Image itemImage = flyerTarget.GetComponentInChildren<Image>();
			FlyerTarget target = FlyerHelper.FindTarget(flyerTarget.flyerType);
			// Price icons are hanging flyers keyed by the lowercased flyer type. They hang for 0.5
			// s with no inventory name and start from the position of the target that FlyerHelper
			// found.
			FlyerHelper.LaunchHangingFromTemplate(
				new IconFlyerData
				{
					key = flyerTarget.flyerType.ToString().ToLower(),
					startPos = target.transform.position,
					itemCount = item.Count,
					inventoryName = null,
					hangDelay = 0.5f,
					scaleToZero = false,
					correctAngle = 180
				},
				flyerTarget,
				target,
				null);
		}
        ItemCounter.RefreshAll();
		StartCoroutine(CloseAfterDelay());
    }

	IEnumerator CloseAfterDelay()
	{
		// Polls once per frame until IconFlyer.FlyerCount reaches zero, then waits another half
		// second before closing.
		while (IconFlyer.FlyerCount > 0)
		{
			yield return 0;
		}

		yield return new WaitForSeconds(0.5f);

        // Close building overview and show previous page (LevelMap)
        UIAssistant.main.ShowPrevPageWithAnimControlDelay();
        // The building is marked done after the page switch is requested, and the inventory is
        // saved before input is re-enabled.
        mBuilding.Done(true);
        ProfileAssistant.main.SaveUserInventory();
		ZXInteraction.SetGlobalInteraction(true);
	}

    public void ClosePopup()
    {
		// Ignored while CPanel.uiAnimation is nonzero. The coroutine then waits for the page
		// animation to finish before calling ShowOnPopupClose on the building captured at the time
		// of the call.
		if (CPanel.uiAnimation == 0)
		{
            UIAssistant.main.ShowPreviousPage();
            MEC.Timing.RunCoroutine(ClosePopupCoroutine(mBuilding));
        }
    }

    System.Collections.Generic.IEnumerator<float> ClosePopupCoroutine(AltarBuilding building)
    {
        while (CPanel.uiAnimation > 0)
        {
            yield return 0f;
        }
        building.ShowOnPopupClose();
    }

	/// <summary>
	/// When the popup becomes visible after an orientation change, its contents are rebuilt from
	/// the stored building.
	/// </summary>
	public void OrientationChanged(bool visible)
	{
		if (visible)
		{
            SetBuilding(mBuilding);
		}
	}
}
