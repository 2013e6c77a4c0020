/*
 * Drives one achievement row, showing its locked, claimable or completed state, the description
 * with completion text, and a fill bar. SetAchievItem binds the achievement and refreshes its
 * NeedTakeCup. UpdateIndicators runs a coroutine that redraws after the frame ends and rewires the
 * button to claim a reward.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievMapTypeCell : MonoBehaviour
{
    [SerializeField]
    public TextMeshProUGUI stemText;
    [SerializeField]
    public Transform stem;
    [SerializeField]
    public GameObject Close;
    [SerializeField]
    public GameObject Opened;
    [SerializeField]
    public GameObject RewardIcon;
    [SerializeField]
    public GameObject Completed;

    [SerializeField]
    public int RewardValue;

    Button mButton;

    AchievBase achivItem;

    public void SetAchievItem(AchievBase item)
    {
        achivItem = item;
        achivItem.Check();
    }

    /// <summary>
    /// Enabling starts the coroutine before mButton is set and, when the cell is instantiated from
    /// a list, before SetAchievItem runs. The end-of-frame wait lets both be set before they are
    /// read.
    /// </summary>
    public void OnEnable()
    {
        UpdateIndicators();
        mButton = GetComponent<Button>();
    }

    public System.Collections.IEnumerator UpdateIndicatorsRoutine()
    {
        yield return new WaitForEndOfFrame();

        if (achivItem.NeedTakeCup > 0)
        {
            Close.gameObject.SetActive(false);
            Opened.gameObject.SetActive(true);
            Completed.gameObject.SetActive(false);

            // The claim listener replaces the one of an earlier pass, so a tap claims one tier.
            mButton.onClick.RemoveAllListeners();
            mButton.onClick.AddListener(() => {
                AchievAssistant.main.TakeReward(achivItem.requirement.globalType, achivItem.requirement.type, achivItem.requirement.typeParam, achivItem.requirement.map, RewardIcon.gameObject, RewardValue);

                // Redraws the cell once the claim call returns.
                UpdateIndicators();
            });
        }
        else if (achivItem.NeedTakeCup == 0)
        {
            Close.gameObject.SetActive(true);
            Completed.gameObject.SetActive(false);
            Opened.gameObject.SetActive(false);
        }
        else if (achivItem.NeedTakeCup == -1)
        {
            Close.gameObject.SetActive(false);
            Opened.gameObject.SetActive(false);
            Completed.gameObject.SetActive(true);

            mButton.onClick.RemoveAllListeners();
        }

        stemText.text = LocalizationAssistant.main[achivItem.requirement.description] + "  " + achivItem.GetCupCompletionText();

        float realPercent = achivItem.GetCupCompletionPercent();
        // A percent from 0 to 100 scales to a 0 to 1 fill: 40 becomes 0.4, and 0 is raised to
        // 0.001 so the bar never shows fully empty.
        float newStemW = realPercent * 0.01f;

        stem.GetComponent<Image>().fillAmount = System.Math.Max(newStemW, 0.001f);
    }

    public void UpdateIndicators()
    {
        StartCoroutine(UpdateIndicatorsRoutine());
    }
}
