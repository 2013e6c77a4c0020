/*
 * Shows or hides a panel, playing its show or hide clip when it is active and has an Animation,
 * then sets it inactive once a hide clip ends.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A page or popup of the UI, shown and hidden by UIAssistant; uiAnimation counts the panels that are animating.
/// </summary>
public class CPanel : MonoBehaviour
{
    /// <summary>
    /// Raised as a clip starts, lowered when it ends or the panel is disabled mid-clip; some clicks
    /// are ignored while it is above zero.
    /// </summary>
    public static int uiAnimation = 0;

    public bool popup;
    public string show = "Show";
    public string hide = "Hide";
    [HideInInspector]
    public string currentClip;

    public void SetVisible(bool visible, bool immediate)
    {
        if (visible)
            gameObject.SetActive(true);
        var anim = GetComponent<Animation>();
        if (!gameObject.activeInHierarchy || immediate || anim == null)
        {
            gameObject.SetActive(visible);
            return;
        }
        StopAllCoroutines();
        // Releases the count held by a clip the stopped coroutine can no longer lower.
        OnDisable();
        StartCoroutine(PlayClip(anim, visible ? show : hide, visible));
    }

    IEnumerator PlayClip(Animation anim, string clip, bool visible)
    {
        uiAnimation++;
        currentClip = clip;
        anim.Play(clip);
        while (anim.isPlaying)
            yield return 0;
        currentClip = null;
        uiAnimation--;
        gameObject.SetActive(visible);
    }

    void OnDisable()
    {
        if (currentClip != null)
        {
            currentClip = null;
            uiAnimation--;
        }
    }
}
