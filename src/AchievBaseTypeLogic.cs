/*
 * Toggles the SpriteAlphaMaskHelper component on the MaskHelper object.
 */
using UnityEngine;

public class AchievBaseTypeLogic : MonoBehaviour
{
    public GameObject MaskHelper;

    public void HandleMask(bool active)
    {
        MaskHelper.GetComponent<SpriteAlphaMaskHelper>().enabled = active;
    }
}
