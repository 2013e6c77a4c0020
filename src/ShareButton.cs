using UnityEngine;

/// <summary>
/// Shares the player's progress on the social network.
/// </summary>
public class ShareButton : MonoBehaviour
{
    public bool HideOnSuccess;
    public LocalizedField text;

    public void Share()
    {
        if (Online.main.Share(text.GetText()) && HideOnSuccess)
        {
            gameObject.SetActive(false);
        }
    }
}
