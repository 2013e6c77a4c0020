/*
 * Fills a three-stage panel for the current level each time the panel is enabled. It reads the
 * player's saved stage for the level, capped at 3. For each of the children "Stage 1" to "Stage 3"
 * it turns on the state child named "Current", "Future" or "Passed" through ShowChildSingle. A
 * stage shows either its gold reward from ProjectParameters or, when the level's reward prefab
 * belongs to that stage, an instantiated UI copy of that prefab. All difficulty text objects are
 * switched on at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelStageChoicer : MonoBehaviour
{
    public GameObject[] textDifficulties;

    void OnEnable()
    {
        Level level = Level.all[LevelProfile.main.level];
        // Stage values above 3 collapse to 3, so a level played past its last stage takes the
        // case-3 branch. A negative value reaches default and changes no stage panel.
        int currentStageInd = Mathf.Min(3, ProfileAssistant.main.local_profile.levels[LevelProfile.main.level].Stage);

        int rewardPrefabStage = level.RewardPrefab != null ? level.RewardPrefab.Stage : 0;
        GameObject rewardPrefab = level.RewardPrefab != null ? level.RewardPrefab.Prefab : null;
        // With no reward prefab, the asset stays null and its stage stays 0, so every stage then
        // shows gold. A reward prefab without a RewardPrefab component throws here.
        GameObject rewardPrefabAsset = rewardPrefab == null ? null : rewardPrefab.GetComponent<RewardPrefab>().UIPrefab.gameObject;

        Transform stage1Trans = transform.Find("Stage 1");
        Transform stage2Trans = transform.Find("Stage 2");
        Transform stage3Trans = transform.Find("Stage 3");

        switch (currentStageInd)
        {
            case 0:
                ShowChildSingle(stage1Trans, 1, "Current", rewardPrefabStage == 1 ? rewardPrefabAsset : null);
                ShowChildSingle(stage2Trans, 2, "Future", rewardPrefabStage == 2 ? rewardPrefabAsset : null);
                ShowChildSingle(stage3Trans, 3, "Future", rewardPrefabStage == 3 ? rewardPrefabAsset : null);
                break;
            case 1:
                ShowChildSingle(stage1Trans, 1, "Passed");
                // The <= check also offers a reward tied to the already passed stage 1 on the
                // current stage. For example, rewardPrefabStage 1 at stage index 1 puts the reward
                // on Stage 2.
                ShowChildSingle(stage2Trans, 2, "Current", rewardPrefabStage <= 2 ? rewardPrefabAsset : null);
                ShowChildSingle(stage3Trans, 3, "Future", rewardPrefabStage == 3 ? rewardPrefabAsset : null);
                break;
            case 2:
                ShowChildSingle(stage1Trans, 1, "Passed");
                ShowChildSingle(stage2Trans, 2, "Passed");
                ShowChildSingle(stage3Trans, 3, "Current", rewardPrefabStage <= 3 ? rewardPrefabAsset : null);
                break;
            case 3:
                ShowChildSingle(stage1Trans, 1, "Passed");
                ShowChildSingle(stage2Trans, 2, "Passed");
                // At index 3 all stages are done. A reward prefab keeps Stage 3 shown as Current
                // with the reward; otherwise Stage 3 shows as Passed.
                if(rewardPrefabAsset != null)
                {
                    ShowChildSingle(stage3Trans, 3, "Current", rewardPrefabAsset);
                }
                else
                {
                    ShowChildSingle(stage3Trans, 3, "Passed");
                }
                break;
            default:
                break;
        }

        foreach (var textDifficulty in textDifficulties)
        {
            textDifficulty.SetActive(true);
        }
    }

    /// <param name="childName">Current | Future | Passed</param>
    private void ShowChildSingle(Transform parent, int stageIndex, string childName, GameObject rewardPrefab = null)
    {
        // Activates every child of parent whose name equals childName and deactivates all others.
        // On a match it instantiates rewardPrefab, if one is given, and shows that copy in place
        // of the gold amount.
        foreach (Transform child in parent)
        {
            if (child.name == childName)
            {
                child.gameObject.SetActive(true);

                GameObject rewardPrefabInstantiated = null;
                if (rewardPrefab != null)
                {
                    rewardPrefabInstantiated = Instantiate(rewardPrefab);
                }

                Transform goldTrans = child.Find("Gold");
                if (goldTrans)
                {
                    // Gold shows only when no reward was instantiated. Its text comes from the
                    // stage's gold entry, and stageIndex 1..3 maps to array entries 0..2.
                    bool isGold = rewardPrefabInstantiated == null;
                    goldTrans.gameObject.SetActive(isGold);

                    if (isGold)
                    {
                        TextMeshProUGUI goldText = goldTrans.GetComponentInChildren<TextMeshProUGUI>();
                        if (goldText)
                        {
                            goldText.text = ProjectParameters.main.levelStagesGoldRewards[stageIndex - 1].ToString();
                        }
                    }
                }

                Transform rewardTrans = child.Find("Reward");
                if (rewardTrans)
                {
                    rewardTrans.gameObject.SetActive(rewardPrefabInstantiated != null);
                    
                    // Removes reward copies left from earlier enables before the new one is added,
                    // so instances do not pile up under Reward.
                    foreach (Transform rewardChild in rewardTrans)
                    {
                        Destroy(rewardChild.gameObject);
                    }

                    if (rewardPrefabInstantiated)
                    {
                        // Setting parent keeps the world transform, so scale and rotation are
                        // reset here. Zeroed offsets stretch the copy to fill rewardTrans.
                        rewardPrefabInstantiated.transform.parent = rewardTrans;

                        RectTransform rt = rewardPrefabInstantiated.GetComponent<RectTransform>();
                        rt.localScale = rewardPrefab.transform.localScale;
                        rt.localRotation = Quaternion.identity;
                        rt.offsetMin = new Vector2(0, 0);
                        rt.offsetMax = new Vector2(0, 0);

                        RewardAnimator rewardAnimator = rewardPrefabInstantiated.GetComponent<RewardAnimator>();
                        if (rewardAnimator)
                        {
                            rewardAnimator.PlayIdleAnimation();
                        }
                    }
                }
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
