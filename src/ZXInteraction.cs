using UnityEngine;

/// <summary>
/// Turns the player's input on and off for the UI and the map.
/// </summary>
public static class ZXInteraction
{
    public static bool ControlCameraEnabled = true;

    public static bool GlobalInteraction { get; private set; } = true;

    public static void SetGlobalInteraction(bool on, bool force = false)
    {
        GlobalInteraction = on;
        var baseUI = GameObject.FindGameObjectWithTag("BaseUI");
        if (baseUI)
        {
            baseUI.GetComponent<CanvasGroup>().blocksRaycasts = on;
        }
    }
}
