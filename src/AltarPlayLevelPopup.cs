/*
 * Fills an altar building's popup from that building and handles its buttons. SetBuilding stores
 * the building and rebuilds the image, title, description, award and price widgets, each found as
 * a named descendant. OrientationChanged runs it again when the popup becomes visible, so the
 * layout shown after an orientation change is filled too. StartLevel and ClosePage act on the
 * stored building, and StartLevel does nothing until SetBuilding has stored one.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System.Linq;
using UnityEngine.UI;


public class AltarPlayLevelPopup : MonoBehaviour, IOrientationUpdateListener
{
    public AltarPlayLevelPopup() : base()
    {
    }

	/// <summary>
	/// Building last passed to SetBuilding, reused by StartLevel, ClosePage and OrientationChanged.
	/// </summary>
	private AltarBuilding mBuilding;
	
	private int mLevelToPlay;
	
	


	/// <summary>
	/// Only runs when a level map exists. Takes the first stage of the level chosen in the shared
	/// profile and passes its loading tutorial name to the loading screen, which is searched among
	/// inactive children too. An empty name leaves the screen's current name in place.
	/// </summary>
	private void OnEnable()
	{
		LevelProfile profile;
		LoadingScreen loadingScreen;
		if (LevelMap.main == null)
		{
			return;
		}
		profile = Level.all[LevelProfile.main.level].FirstStageProfile;
		loadingScreen = SessionAssistant.main.BaseUI.GetComponentInChildren<LoadingScreen>(true);
		if (!string.IsNullOrEmpty(profile.loadingTutorialName))
		{
			loadingScreen.TutorialName = profile.loadingTutorialName;
		}
	}
	
	public void SetBuilding(AltarBuilding building)
	{
		// A null building returns before mBuilding changes, so the previous building stays in use.
		if (building == null)
		{
			return;
		}

		mBuilding = building;

		Transform t;
		TextMeshProUGUI tp;
		Transform awardT;

		t = ZXExtensions.FindDeepChild(transform, "ImageParent", false);
		if (t)
		{
			// Old images are removed first so that repeated calls, for example after an
			// orientation change, do not stack copies.
			foreach (Transform child in t)
			{
				Destroy(child.gameObject);
			}
			if (mBuilding.PopupImage)
			{
				GameObject newImage = Instantiate(mBuilding.PopupImage, t);

				Vector3 initialScale = newImage.transform.localScale;


				// Rotation and position are reset so the image sits at the parent's origin, while
				// its scale stays as instantiated.
				newImage.transform.localRotation = Quaternion.identity;
				newImage.transform.localPosition = Vector3.zero;
				newImage.transform.localScale = initialScale;
			}
		}
		t = ZXExtensions.FindDeepChild(transform, "DescriptionText", false);
		if (t)
		{
			tp = t.GetComponent<TextMeshProUGUI>();
			if (tp)
			{
				tp.text = mBuilding.PopupDescription.GetText();
			}
		}
		t = ZXExtensions.FindDeepChild(transform, "TitleText", false);
		if (t)
		{
			tp = t.GetComponent<TextMeshProUGUI>();
			if (tp)
			{
				tp.text = mBuilding.PopupTitle.GetText();
			}
		}
		awardT = ZXExtensions.FindDeepChild(transform, "Award", false);
		// Exactly one of the red chest and the quest award is shown: the chest when the building
		// has no quest reward prefab, the quest award otherwise.
		t = ZXExtensions.FindDeepChild(awardT, "AwardRedChest", true);
		if (t)
		{
			t.gameObject.SetActive(mBuilding.QuestRewardForPopup == null);
		}
		t = ZXExtensions.FindDeepChild(awardT, "AwardQuest", true);
		if (t)
		{
			t.gameObject.SetActive(mBuilding.QuestRewardForPopup != null);
			if (mBuilding.QuestRewardForPopup != null)
			{
				t = t.Find("PrefabContainer");
				if (t)
				{
					foreach (Transform child in t)
					{
						Destroy(child.gameObject);
					}
					GameObject newPrefab = Instantiate(mBuilding.QuestRewardForPopup, t);
					RectTransform rt = newPrefab.GetComponent<RectTransform>();

					Vector3 initialScale = rt.localScale;


					rt.localRotation = Quaternion.identity;
					rt.localPosition = Vector3.zero;
					rt.localScale = initialScale;

					// With sizeDelta at zero, the rect's size equals the span between its anchors
					// inside the container.
					rt.sizeDelta = Vector2.zero;
				}
			}
		}

		t = ZXExtensions.FindDeepChild(transform, "AwardContainer", false);
		if (t)
		{
			Transform titleT;

			titleT = t.Find("Title");
			// The title shows only when there is at least one reward item.
			titleT.gameObject.SetActive((mBuilding.RewardItems.Length > 0));

			// All setters are hidden first. Each reward item then shows the first setter with the
			// same ItemID and writes its count, so rewards {coin x5} show only the coin slot with
			// "5". An item with no matching setter is not shown, and a repeated ID overwrites the
			// earlier count.
			ItemInfoSetter[] infoSetters = t.GetComponentsInChildren<ItemInfoSetter>(true);
			foreach (ItemInfoSetter setter in infoSetters)
			{
				setter.gameObject.SetActive(false);
			}
			foreach (InventoryPrefabItemInfo item in mBuilding.RewardItems)
			{
				ItemInfoSetter setter = infoSetters.FirstOrDefault(x => x.ItemInfo.ItemID == item.ItemID);
				if (setter)
				{
					setter.gameObject.SetActive(true);
					var countText = setter.GetComponentInChildren<TextMeshProUGUI>();
					if (countText)
					{
						countText.text = item.Count.ToString();
					}
				}
			}
		}
		t = ZXExtensions.FindDeepChild(transform, "PriceContainer", false);
		if (t)
		{
			Transform titleT = t.Find("Title");

			titleT.gameObject.SetActive((mBuilding.PriceItems.Length > 0));

			// Price items use the same hide-then-match scheme as the rewards above.
			ItemInfoSetter[] infoSetters = t.GetComponentsInChildren<ItemInfoSetter>(true);
			foreach (ItemInfoSetter setter in infoSetters)
			{
				setter.gameObject.SetActive(false);
			}
			foreach (InventoryItemInfo item in mBuilding.PriceItems)
			{
				ItemInfoSetter setter = infoSetters.FirstOrDefault(x => x.ItemInfo.ItemID == item.ItemID);
				if (setter)
				{
					setter.gameObject.SetActive(true);
					var countText = setter.GetComponentInChildren<TextMeshProUGUI>();
					if (countText)
					{
						countText.text = item.Count.ToString();
					}
				}
			}
		}
	}
	
	public void StartLevel()
	{
		if (!mBuilding)
		{
			return;
		}

		// The level type and the building name are written to the shared profile before the start
		// call.
		LevelProfile.main.LevelType = LevelMapType.Altar;
		LevelProfile.main.AltarBuildingName = mBuilding.name;
		FieldAssistant.main.StartLevel();
	}
	
	public void ClosePage()
	{
		// Clicks are ignored while a UI animation is running.
		if (CPanel.uiAnimation == 0)
		{
			SUBoosterButton.Reset();

			UIAssistant.main.ShowPreviousPage();


			// The building is passed in, so the coroutine keeps it even if mBuilding changes
			// later.
			MEC.Timing.RunCoroutine(ClosePopupCoroutine(mBuilding));
		}
	}

	private IEnumerator<float> ClosePopupCoroutine(AltarBuilding building)
	{
		// Waits frame by frame until the page animation finishes, so the building reacts only
		// after the transition.
		while (CPanel.uiAnimation > 0)
		{
			yield return 0;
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
