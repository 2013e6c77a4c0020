using UnityEngine;

/// <summary>
/// The booster bar under the field: the parent of the booster buttons. It lights the booster in
/// use and gives its button back its clicks when the booster ends.
/// </summary>
public class BoosterList : MonoBehaviour
{
    public BoosterBacklight backlightPrefab;
    public int BoosterCountMax;

    BoosterBacklight mBacklight;
    BoosterButton mActive;

    void Awake()
    {
        JalvitoLabel.words["BoosterSelectedName"] = () => BoosterButton.boosterSelectedId;
    }

    /// <summary>
    /// A booster costs nothing while a tutorial teaches it.
    /// </summary>
    public static bool isFreeBooster(string id)
    {
        return CutScene.IsPlaying && CutScene.main.CurrTutorBoosterId == id;
    }

    /// <summary>
    /// Ends the booster that waits for its touch, if any.
    /// </summary>
    public void DeactivateAnyBooster()
    {
        if (mActive && mActive.boosterObj && mActive.boosterObj.activeSelf)
        {
            var logic = mActive.boosterObj.GetComponent<IBoosterLogic>();
            if (logic)
            {
                logic.FinishingBoosterLogic();
            }
        }
    }

    /// <summary>
    /// Lights the booster of that id; an empty id puts the light out and gives the lit button back
    /// its clicks and long presses.
    /// </summary>
    public void HandleBackButtLight(string id)
    {
        if (mBacklight)
        {
            mBacklight.Hide();
            mBacklight = null;
        }
        if (string.IsNullOrEmpty(id))
        {
            if (mActive && mActive.type == BoosterButton.BoosterButtonType.Page)
            {
                mActive.RemoveClickListener();
                mActive.RemoveLongClickListener();
                mActive.AddClickListener();
                mActive.AddLongClickListener();
            }
            mActive = null;
            return;
        }
        foreach (var button in GetComponentsInChildren<BoosterButton>())
        {
            if (button.boosterItemId == id)
            {
                mActive = button;
                mBacklight = Instantiate(backlightPrefab, button.transform);
                mBacklight.boosterID = id;
                mBacklight.Show();
            }
        }
    }
}
