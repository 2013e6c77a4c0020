/*
 * Fills the booster award window from the session's collected booster reward and closes it by
 * removing its map event; UpdateContent runs again whenever the orientation changes and the window
 * is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WinAwardBoosterPopup : MonoBehaviour, IOrientationUpdateListener
{
    RewardBoosterPrefabInfo mBoosterReward;

    public void UpdateContent()
    {
        Transform awardItem = transform.FindDeepChild("AwardItem");

        // Without an AwardItem child nothing is filled, and the stored reward keeps its previous
        // value.
        if (!awardItem)
            return;

        mBoosterReward = SessionAssistant.main.collectedBoosterReward;

        Transform sBooster = awardItem.FindDeepChild("BoosterObject", true);

        //иконка
        Transform iconTransform = awardItem.FindDeepChild("Icon", true);
        Image bImage = iconTransform.GetComponent<Image>();
        bImage.sprite = mBoosterReward.IconSprite;

        //кол-во
        Transform txtCountTransform = awardItem.FindDeepChild("Text", true);
        TextMeshProUGUI bText = txtCountTransform.GetComponent<TextMeshProUGUI>();
        bText.text = mBoosterReward.Quantity.ToString();
        //описание
        Transform txtDescTransform = transform.FindDeepChild("DescriptionText", true);
        TextMeshProUGUI descText = txtDescTransform.GetComponent<TextMeshProUGUI>();
        // The description key is built from the booster ID, so each booster needs an
        // item_<ID>_descriptionwindow entry in the localization table.
        descText.text = LocalizationAssistant.main["item_" + mBoosterReward.BoosterID + "_descriptionwindow"];
    }

    public void OkButtonPressed() {
        DebugHelper.Log(DebugName.SessionAssistant, "CallCommonAwardWindow");
        // Presses during a UI animation are dropped, leaving the event in place.
        if (CPanel.uiAnimation > 0)
            return;

        MapEventAssistant.main.RemoveEvent(MapEventNames.RewardLevelBoosterWindow);
    }

    public void OrientationChanged(bool visible)
    {
        if (visible)
            UpdateContent();
    }

}
