/*
 * Draws one achievement's cups, title, description, reward and progress stem, and wires its claim
 * button. SetAchievItem stores the achievement, adds a click listener that claims through
 * AchievAssistant and redraws, runs Check to refresh NeedTakeCup, then draws once.
 * UpdateIndicators combines NeedTakeCup with the number of taken tokens. From these it picks the
 * visible cup child and one of three reward states: claimable, fully complete, or still in
 * progress.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchieveCommonTypeCell : MonoBehaviour {

    [HideInInspector]
    private AchievBase achivItem;
    public Transform cupContainer;
    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI descriptionLabel;

    public GameObject rewardPriceBack;
    public GameObject rewardTitleLabel;
    public GameObject rewardCountLabel;
    public GameObject rewardIcon;
    public Button takeRewardBtn;
    public GameObject completeImage;
    public GameObject progressBar;

    public Transform stem;
    public TextMeshProUGUI stemText;

    public void SetAchievItem(AchievBase item) {
        achivItem = item;
        // The click claims the reward identified by this achievement's global type, type,
        // parameter and map, passing the reward icon object, then redraws the cell.
        takeRewardBtn.onClick.AddListener(() => {
            AchievAssistant.main.TakeReward(
                achivItem.requirement.globalType,
                achivItem.requirement.type,
                achivItem.requirement.typeParam,
                achivItem.requirement.map,
                rewardIcon.gameObject,
                0
            );
            UpdateIndicators();
        });

        achivItem.Check();
        UpdateIndicators();

        rewardTitleLabel.gameObject.SetActive(false);
    }

    public void UpdateIndicators() {
        gameObject.SetActive(true);
        // Counts every taken token, not just a leading run, so {true,true,false,false} gives 2.
        int tokenCounter = achivItem.isRewardToken.Count(c => c);

        foreach (Transform cup in cupContainer)
        {
            // The visible cup follows the state. Claimable tier N shows child N, and complete (-1)
            // shows child 3. When nothing is claimable (0), the child at the taken-token count
            // shows, so 2 taken tokens show child 2.
            cup.gameObject.SetActive(
                (cup.GetSiblingIndex() == achivItem.NeedTakeCup && achivItem.NeedTakeCup != 0) ||
                (achivItem.NeedTakeCup == -1 && cup.GetSiblingIndex() == 3) ||
                (achivItem.NeedTakeCup == 0 && cup.GetSiblingIndex() == tokenCounter)
            );
        }

        if (titleLabel)
        {
            string title = LocalizationAssistant.main[achivItem.requirement.title];
            titleLabel.GetComponent<TextMeshProUGUI>().text = title;
        }

        if (descriptionLabel)
        {
            // Clamped so that once every token is taken the last aim is used. With 3 tokens all
            // taken the index is 2. The value shown is that tier's own aim, not the cumulative sum
            // Check compares against.
            int isRewardTokenIdx = Mathf.Min(tokenCounter, achivItem.isRewardToken.Length-1);
            string description = string.Format(
                LocalizationAssistant.main[achivItem.requirement.description],
                achivItem.requirement.aimArray[isRewardTokenIdx]
            );
            descriptionLabel.GetComponent<TextMeshProUGUI>().text = description;
        }

        if (achivItem.NeedTakeCup > 0) {
            // NeedTakeCup is 1-based, so claimable tier 2 reads localRewards[1].
            rewardCountLabel.GetComponent<TextMeshProUGUI>().text = AchievAssistant.main.localRewards[achivItem.NeedTakeCup - 1].ToString();
            rewardCountLabel.gameObject.SetActive(true);
            rewardIcon.gameObject.SetActive(true);
            rewardPriceBack.gameObject.SetActive(true);
            takeRewardBtn.interactable = true;
            takeRewardBtn.gameObject.SetActive(true);
            completeImage.gameObject.SetActive(false);
            // Moving to sibling index 0 puts a claimable cell at the top of the list.
            transform.SetSiblingIndex(0);
        } else if (achivItem.NeedTakeCup == -1) {
            completeImage.gameObject.SetActive(true);
            rewardCountLabel.gameObject.SetActive(true);
            rewardIcon.gameObject.SetActive(true);
            rewardPriceBack.gameObject.SetActive(false);
            takeRewardBtn.interactable = false;
            takeRewardBtn.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);
        } else {
            // Shows the reward of the next tier to earn, indexed by the taken-token count; the
            // button is shown but not clickable.
            rewardCountLabel.GetComponent<TextMeshProUGUI>().text = AchievAssistant.main.localRewards[tokenCounter].ToString();
            rewardCountLabel.gameObject.SetActive(true);
            rewardIcon.gameObject.SetActive(true);
            takeRewardBtn.interactable = false;
            takeRewardBtn.gameObject.SetActive(true);
            completeImage.gameObject.SetActive(false);
        }

        float completionInPercent = achivItem.GetCupCompletionPercent();
        string completionLabelText = achivItem.GetCupCompletionText();

        float completionProgress = completionInPercent*0.01f;

        // A floor of 0.001 keeps a sliver of fill at 0 percent, while 50 percent becomes a fill of
        // 0.5.
        stem.GetComponent<Image>().fillAmount = Math.Max(completionProgress, 0.001f);
        stemText.text = completionLabelText;
        stemText.gameObject.SetActive(achivItem.isStemTextIsActive());
    }
}
