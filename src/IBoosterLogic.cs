using System.Collections;
using UnityEngine;

/// <summary>
/// A booster whose logic object is made by its button: the logic starts once the button is linked,
/// waits for the player's touch on the field and ends itself.
/// </summary>
public abstract class IBoosterLogic : IBoosterLogicPrimitive
{
    protected TargetSelectorBase mTargetSelector;

    public abstract IEnumerator Logic();

    public abstract void FinishingBoosterLogic();

    // The button links itself right after making the object, before its first frame.
    void Start()
    {
        StartCoroutine(Logic());
    }

    protected void InitTargetSelector()
    {
        mTargetSelector = GetComponent<TargetSelectorBase>();
    }

    protected void ShowHelpIfCutScenaAllows()
    {
        if (!CutScene.IsPlaying || CutScene.FreeMode)
        {
            UIAssistant.main.SetPanelVisible("MUBoostersHelp", true);
        }
    }

    /// <summary>
    /// A tutorial that teaches another booster takes no touch on the field.
    /// </summary>
    protected bool DoesCutScenaAllowPressThisSlot(Slot slot)
    {
        return !CutScene.IsPlaying || CutScene.FreeMode || CutScene.main.CurrTutorBoosterId == boosterButton.boosterItemId;
    }

    protected void CutScenaGoOn(bool goOn)
    {
        if (goOn && CutScene.IsPlaying && !CutScene.FreeMode)
        {
            CutScene.main.Continue();
        }
    }
}
