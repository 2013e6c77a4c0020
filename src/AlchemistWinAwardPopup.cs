/*
 * Fills a win popup from the session's building inventory: wood, mana and gem counts, the
 * collected quest reward, the seed total in the coins counter, and a row of bottles set by the
 * level's stage, capped at 4. For the bottle whose position equals the stage, it spawns a copy and
 * runs a MEC coroutine on it. The coroutine multiplies the seed total by the stage multiplier and
 * waits for CPanel.uiAnimation to reach zero. It then flies the copy to the coins image, updates
 * the counter, plays a crash animation and destroys the copy. mMultipliedInventory carries state
 * between calls so a later popup for the same inventory reuses the stored amount.
 */
using MEC;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class AlchemistWinAwardPopup : WinAwardPopup
{
    // The session inventory whose seeds are already multiplied.
    InventoryContainer mMultipliedInventory;

    public override void UpdateContent()
    {
        // Without an "Items" child nothing is refreshed and no bottle is launched.
        Transform itemsContainer = transform.FindDeepChild("Items", false);
        if (!itemsContainer)
            return;

        Transform goldAndObjectsContainer = itemsContainer.FindDeepChild("GoldAndObject", true);

        Transform resourcesContainer = itemsContainer.FindDeepChild("Resources", true);

        InventoryContainer buildingInventoryContainer = SessionAssistant.main.buildingInventory;
        RewardPrefabInfo sessionReward = SessionAssistant.main.collectedReward;

        // The section is visible only when at least one of the three resources is positive.
        resourcesContainer.gameObject.SetActive(buildingInventoryContainer["wood"] > 0 ||
                                                buildingInventoryContainer["mana"] > 0 ||
                                                buildingInventoryContainer["gem"] > 0);

        foreach (Transform child in resourcesContainer)
        {
            // Each child's lowercased name is the inventory key, e.g. a child named "Wood" reads
            // "wood"; children with a zero amount are hidden.
            int amount = buildingInventoryContainer[child.name.ToLower()];
            child.gameObject.SetActive(amount > 0);
            if (amount > 0)
            {
                TextMeshProUGUI label = child.GetComponentInChildren<TextMeshProUGUI>();
                label.text = amount.ToString();
            }
        }

        Transform questContainer = goldAndObjectsContainer.FindDeepChild("QuestObject", true);
        if (questContainer)
        {
            questContainer.gameObject.SetActive(sessionReward != null);

            Transform innerQuestContainer = questContainer.Find("QuestContainer");
            if (innerQuestContainer && sessionReward != null)
            {
                // Clears reward items from earlier calls so repeated refreshes do not stack
                // copies.
                foreach (Transform child in innerQuestContainer)
                {
                    Destroy(child.gameObject);
                }


                RectTransform prefab = sessionReward.Prefab.GetComponent<RewardPrefab>().UIPrefab;
                // The prefab's own scale is reapplied after instantiating, and zero offsets
                // stretch the item to fill the container's anchors.
                var scale = prefab.transform.localScale;
                var rewardItem = Instantiate(prefab, innerQuestContainer);
                rewardItem.transform.localScale = scale;
                rewardItem.transform.localRotation = Quaternion.identity;
                rewardItem.offsetMin = Vector2.zero;
                rewardItem.offsetMax = Vector2.zero;

                RewardAnimator animator = rewardItem.GetComponent<RewardAnimator>();
                if (animator)
                {
                    animator.PlayIdleAnimation();
                }
            }
        }

        Transform coinsContainer = goldAndObjectsContainer.FindDeepChild("Coins", true);
        Transform coinsImageContainer = null;
        CounterIncrementer counter = null;
        // This shows the seed count before the stage multiplier; the coroutine later sets the
        // multiplied value.
        int goldCount = buildingInventoryContainer["seed"];

        if (coinsContainer)
        {
            coinsImageContainer = coinsContainer.Find("Image");
            counter = coinsContainer.GetComponentInChildren<CounterIncrementer>();
            if (counter)
            {
                counter.Label.text = goldCount.ToString();
            }
        }

        BottleContainer bottleContainer = GetComponentInChildren<BottleContainer>();
        if (bottleContainer)
        {
            // Example: a stored stage of 6 becomes 4.
            int stage = Mathf.Min(4, ProfileAssistant.main.local_profile.levels[LevelProfile.main.level].Stage);


            for (int i = 0; i < bottleContainer.Bottles.Length; i++)
            {
                int index = i + 1;
                GameObject bottle = bottleContainer.Bottles[i];
                bottle.SetActive(true);

                Transform emptyTransform = bottle.transform.Find("Empty");
                Transform fullTransform = bottle.transform.Find("Full");

                // Example with stage 3: bottles 1 and 2 show Empty, bottles 3 and up show Full,
                // and bottle 3 is the one launched; with stage 0 no bottle is launched.
                emptyTransform.gameObject.SetActive(index < stage);
                fullTransform.gameObject.SetActive(index >= stage);

                if (index == stage)
                {
                    // Unity appends "(Clone)" to instantiated names, so this removes bottles
                    // launched by earlier calls.
                    foreach (Transform child in bottle.transform.parent)
                    {
                        if (child.name.Contains("(Clone)"))
                        {
                            Destroy(child.gameObject);
                        }
                    }

                    // The copy is animated and later destroyed, while the original stays in
                    // Bottles, hidden.
                    GameObject launchedBottle = Instantiate(bottle, bottle.transform.parent);
                    bottle.SetActive(false);

                    Debug.Log("^^^^^^^^^^^^^^^^^^^^^ StartCoroutine LaunchBottleToGold");
                    Timing.RunCoroutine(LaunchBottleToGold(launchedBottle, coinsImageContainer, counter));
                }
            }
        }
    }

    IEnumerator<float> LaunchBottleToGold(GameObject bottle, Transform targetTransform, CounterIncrementer counter)
    {
        int stage = Mathf.Min(4, ProfileAssistant.main.local_profile.levels[LevelProfile.main.level].Stage);

        int goldCount = SessionAssistant.main.buildingInventory["seed"];
        // Reference comparison: multiplies only if this inventory object was not multiplied
        // before. Example: 100 seeds with a multiplier of 1.5 gives 150; the cast truncates
        // fractions.
        if (mMultipliedInventory != SessionAssistant.main.buildingInventory)
            goldCount = (int)(goldCount * GameVariant.main.GetStageMultiplier(stage));
        mMultipliedInventory = SessionAssistant.main.buildingInventory;

        // The multiplied amount is written back to the inventory; a repeat run for the same
        // session finds it multiplied and keeps it.
        SessionAssistant.main.buildingInventory["seed"] = goldCount;

        Debug.Log("^^^^^^^^^^^^^^^^^^^^^ LaunchBottleToGold 1");
        // Yielding 0f waits one frame per check until UI animations finish.
        while (CPanel.uiAnimation > 0)
        {
            yield return 0f;
        }
        Debug.Log("^^^^^^^^^^^^^^^^^^^^^ LaunchBottleToGold 2");

        var anim = bottle.GetComponent<Animation>();
        anim.Play("bottle_fly");

        Debug.Log("^^^^^^^^^^^^^^^^^^^^^ LaunchBottleToGold 3");

        Vector3 startPos = bottle.transform.position;
        float time = anim.GetClip("bottle_fly").length;
        float timer = 0;

        // The timer is normalized by the clip length, so the flight lasts as long as "bottle_fly";
        // the target is re-read each frame, and Lerp clamps the final overshoot past 1.
        while (timer <= 1f)
        {
            var dest = targetTransform.position;
            timer += Time.deltaTime / time;
            bottle.transform.position = Vector3.Lerp(startPos, dest, Berry.Utils.EasingFunctions.easeOutCubic(timer));
            yield return 0f;
        }

        Debug.Log("^^^^^^^^^^^^^^^^^^^^^ LaunchBottleToGold 4");

        // The counter changes only once the bottle arrives, and shows the multiplied amount.
        counter.SetValue(goldCount);
        anim.Play("bottle_crash");

        // The bottle is destroyed only after the crash animation ends.
        while (anim.isPlaying)
            yield return 0f;

        Debug.Log("^^^^^^^^^^^^^^^^^^^^^ LaunchBottleToGold 5 DESTROY bottle");
        Destroy(bottle);
    }
}
