/*
 * Shows the level-win rewards held by the session: gold, wood, mana and gem counts from the
 * building inventory, plus an optional quest reward object. UpdateContent builds the view. The OK
 * button hides the level list and, when a reward object was built, moves it under BaseUI, flies it
 * to the matching map building, moves the camera there and schedules a building state check.
 * Without a reward object, every building is checked at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class WinAwardPopup : MonoBehaviour, IOrientationUpdateListener
{
    public virtual void UpdateContent() {
        Transform items = transform.FindDeepChild("Items", false);
        if (!items)
            return;

        Transform objectTransform = items.FindDeepChild("GoldAndObject", true);
        Transform resourceTransform = items.FindDeepChild("Resources", true);

        InventoryContainer buildingContainer = SessionAssistant.main.buildingInventory;
        RewardPrefabInfo reward = SessionAssistant.main.collectedReward;

        // The gold-and-object block appears when there is a quest reward or any seed; the resource
        // block appears when any of wood, mana or gem is positive.
        objectTransform.gameObject.SetActive(reward != null || buildingContainer["seed"] > 0);
		resourceTransform.gameObject.SetActive(buildingContainer["wood"] > 0 || buildingContainer["mana"] > 0 || buildingContainer["gem"] > 0);

        foreach (Transform child in resourceTransform) {
            // Child names double as inventory keys after lowercasing, so a child named Wood shows
            // the wood count and hides itself when the count is zero.
            int resourceCount = buildingContainer[child.name.ToLower()];
            child.gameObject.SetActive(resourceCount > 0);
            if (resourceCount > 0) {
                TextMeshProUGUI txt = child.GetComponentInChildren<TextMeshProUGUI>();
                txt.text = resourceCount.ToString();
            }

        }
			
        //объект-награда
        Transform questObject = objectTransform.FindDeepChild("QuestObject", true);
        if (questObject) {
            questObject.gameObject.SetActive(reward != null);
            Transform container = questObject.Find("QuestContainer");
            if (container && reward != null) {
                foreach (Transform child in container) {
                    // Old reward previews are cleared before a new one is made; Destroy only takes
                    // effect at the end of the frame.
                    GameObject.Destroy(child.gameObject);
                }

                RectTransform uiPrefab = reward.Prefab.GetComponent<RewardPrefab>().UIPrefab;
                Vector3 scale = uiPrefab.localScale;
                var rewardUI = GameObject.Instantiate(uiPrefab, container);

                rewardUI.localScale = scale;
                rewardUI.localRotation = Quaternion.identity;
                // After the prefab's own scale and a neutral rotation are restored, zero offsets
                // put the rectangle's edges on its anchors.
                rewardUI.offsetMin = Vector2.zero;
                rewardUI.offsetMax = Vector2.zero;

                RewardAnimator animator = rewardUI.GetComponent<RewardAnimator>();
                if (animator) animator.PlayIdleAnimation();
            }
        }

		//gold
		Transform coinsTransform = objectTransform.FindDeepChild("Coins", true);
        int count = buildingContainer["seed"];
        if (coinsTransform) {
            coinsTransform.gameObject.SetActive(count > 0);
            if (count > 0) {
                //picture
                Image image = coinsTransform.Find("Image").GetComponent<Image>();
				// The gold picture depends on the current level's stage, capped at 3: stage 5
				// loads goldStage3, and stage 2 loads goldStage2.
				int stage = Mathf.Min(3, ProfileAssistant.main.local_profile.levels[LevelProfile.main.level].Stage);
				Sprite sprite = ItemSprites.FindSprite("goldStage"+stage); 
				if (image && sprite)
                    image.sprite = sprite;
                //count
                TextMeshProUGUI txt = coinsTransform.GetComponentInChildren<TextMeshProUGUI>();
                if (txt)
                    txt.text = count.ToString();
            }
        }
    }

    public void OkButtonPressed() {
        if (CPanel.uiAnimation > 0)
            return;

        //скрыть список 
        LevelList.ShowPage(false);

        LaunchRewardObject();
	}

    void LaunchRewardObject() {
        Transform container = transform.FindDeepChild("QuestContainer", false);
        if (container && container.childCount > 0) {
            // Only the first child is launched, and it is moved under the BaseUI-tagged object so
            // it is no longer parented to this popup.
            Transform rewardUIObj = container.GetChild(0);
            //ищем objectPlace и сажаем туда UIpart
            GameObject objectPlace = GameObject.FindGameObjectWithTag("BaseUI");
            rewardUIObj.parent = objectPlace.transform;

			RewardPrefabInfo reward = SessionAssistant.main.collectedReward;

			// The target building is found by searching the scene for an object with the reward's
			// name, and that object must carry a Building component.
			Transform targetTransform = GameObject.Find(reward.Name).transform;
            UIToMapFlyer mapFlyer = rewardUIObj.GetComponent<UIToMapFlyer>();
            mapFlyer.target = targetTransform;
            mapFlyer.AddLaunchEvent();

            Building target = targetTransform.GetComponent<Building>();
            target.AddEvent_ShowRewardDialogCloud();

            MapEventAssistant.main.RemoveEvent(MapEventNames.PurchaseQuestBuilding, false);

			Transform camTrans = target.transform.FindDeepChild("AnchorCamera", true); 
			bool exist = camTrans != null;
			// The camera aims at the building's AnchorCamera child when there is one, otherwise at
			// the building itself; the found flag is passed on to GoToTarget.
			if (!camTrans)
                camTrans = targetTransform;

            LevelMap.main.GoToTarget(camTrans, -1f, null, exist);


            MapEventAssistant.main.RemoveEvent(MapEventNames.RewardLevelCommonWindow);
            // Buildings are checked later through the CheckBuildingsState event, not right away as
            // in the other branch.
            MapEventAssistant.main.AddEvent(MapEventNames.CheckBuildingsState, CheckBuildingsState, 10, false, true);

        }
        else { //на случай никакой коробки для постройки, но проверить состояние построек
            foreach (var building in LevelMap.main.mapBuildings)
                building.CheckState();

            MapEventAssistant.main.RemoveEvent(MapEventNames.RewardLevelCommonWindow);
        }
    }

    void CheckBuildingsState() {
        foreach (var building in LevelMap.main.mapBuildings)
            building.CheckState();

        // Removes its own event after one pass over the buildings.
        MapEventAssistant.main.RemoveEvent(MapEventNames.CheckBuildingsState);
    }

    public void OrientationChanged(bool visible) {
        if (visible)
            UpdateContent();
    }
}
