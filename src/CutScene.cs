using UnityEngine;

/// <summary>
/// A level's tutorial scenario: while it plays, the player is led step by step, and in free mode
/// may act freely. A booster tutorial names the booster it teaches.
/// </summary>
public class CutScene : MonoBehaviour
{
    /// <summary>
    /// A step of a level's scenario.
    /// </summary>
    public enum ActionType
    {
        None
    }

    public static CutScene main;
    public static bool IsPlaying;
    public static bool FreeMode;

    // The booster the scenario teaches; its charges are free meanwhile.
    public string CurrTutorBoosterId = string.Empty;
    public int step;

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// The player did what the step asked: the scenario goes on to the next one.
    /// </summary>
    public void Continue()
    {
        step++;
    }

    public void UIClickable(bool clickable)
    {
        ZXInteraction.SetGlobalInteraction(clickable);
    }

    /// <summary>
    /// The object the step raised over the shade takes clicks as before.
    /// </summary>
    public void ReturnToOriginalRaycastMode(GameObject obj)
    {
        var group = obj.GetComponent<CanvasGroup>();
        if (group)
        {
            group.blocksRaycasts = true;
        }
    }
}
