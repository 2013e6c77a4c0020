using UnityEngine;

/// <summary>
/// Turns the player's input on and off for the UI and the map.
/// </summary>
public static class ZXInteraction
{
    public static bool ControlCameraEnabled = true;

    public static void SetGlobalInteraction(bool on, bool force = false)
    {
        Debug.LogFormat("SetGlobalInteraction {0} force {1}", on, force);
        var baseUI = GameObject.FindGameObjectWithTag("BaseUI");
        if (baseUI)
        {
            baseUI.GetComponent<CanvasGroup>().blocksRaycasts = on;
        }
    }
}
