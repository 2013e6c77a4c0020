using UnityEngine;

/// <summary>
/// A colour goal on the lost page; it stays only when its colour was a goal.
/// </summary>
public class LoseTargetColorMask : MonoBehaviour
{
    public ContentColorItem ColorItem;

    void OnEnable()
    {
        if (SessionAssistant.main.countOfEachTargetCount[ColorItem.colorId - 1] <= SessionAssistant.NoTarget)
        {
            gameObject.SetActive(false);
        }
    }
}
