/*
 * Maps panel names to the CPanels among its children and keeps a stack of page names whose last
 * entry is the current page. Start shows the loading page for loadingTime seconds, then clears the
 * stack and shows the start page. ShowPage moves a page to the top, hiding the other stacked pages
 * unless it opens as a popup, and going back pops and hides the top. Update raises onScreenResize
 * when the screen size changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows the UI's named pages and popups and keeps the stack of shown pages.
/// </summary>
public class UIAssistant : MonoBehaviour
{
    public static UIAssistant main;
    /// <summary>
    /// Starts with an empty handler, so it can be invoked with no subscribers.
    /// </summary>
    public static Action onScreenResize = delegate { };

    public string loadingPage = "LoadingScreen";
    public string startPage = "MainMenu";
    public float loadingTime = 1f;

    /// <summary>
    /// Keyed by GameObject name; of two panels with the same name, the one found later wins.
    /// </summary>
    Dictionary<string, CPanel> panels = new Dictionary<string, CPanel>();
    List<string> pageStack = new List<string>();
    int screenWidth;
    int screenHeight;

    void Awake()
    {
        main = this;
        // Inactive children count too, so pages hidden at start can be shown later.
        foreach (var panel in GetComponentsInChildren<CPanel>(true))
            panels[panel.name] = panel;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

    IEnumerator Start()
    {
        SetCursor();
        ShowPage(loadingPage, true, false);
        yield return new WaitForSeconds(loadingTime);
        // Clearing the stack drops the loading page, so going back can't reach it; the next line
        // hides it because clearing the stack does not.
        pageStack.Clear();
        SetPanelVisible(loadingPage, false, true);
        ShowPage(startPage);
    }

    void Update()
    {
        if (Screen.width != screenWidth || Screen.height != screenHeight)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            onScreenResize();
        }
    }

    /// <summary>
    /// Turns the buttons of the owner's page on or off.
    /// </summary>
    public static void EnableButtons(MonoBehaviour owner, bool enable)
    {
        foreach (var button in owner.GetComponentsInChildren<UnityEngine.UI.Button>(true))
            button.interactable = enable;
    }

    public static bool isEscapeLocked()
    {
        return CPanel.uiAnimation > 0;
    }

    public CPanel GetCPanelByName(string name)
    {
        CPanel panel;
        return panels.TryGetValue(name, out panel) ? panel : null;
    }

    public PagesEnum CurrentPageId
    {
        // With an empty stack the current page is an empty string, which Enum.Parse rejects with
        // an exception.
        get { return (PagesEnum)System.Enum.Parse(typeof(PagesEnum), GetCurrentPage()); }
        set { ShowPage(value.ToString()); }
    }

    public string GetCurrentPage()
    {
        return pageStack.Count > 0 ? pageStack[pageStack.Count - 1] : string.Empty;
    }

    public void ShowPage(string name)
    {
        var panel = GetCPanelByName(name);
        ShowPage(name, false, panel != null && panel.popup);
    }

    /// <summary>
    /// Shows the page on top of the stack; a popup (asPopup) leaves the page under it shown.
    /// </summary>
    public void ShowPage(string name, bool immediate, bool asPopup)
    {
        if (GetCPanelByName(name) == null)
        {
            Debug.LogWarning("No page " + name);
            return;
        }
        if (!asPopup)
        {
            // Example: with the stack [Map, Shop], ShowPage("Map") hides Shop and leaves [Shop,
            // Map]; the hidden page stays stacked for going back.
            foreach (var page in pageStack.Where(p => p != name))
                SetPanelVisible(page, false, immediate);
        }
        // Removing first moves an existing entry to the top, so each name appears in the stack
        // only once.
        pageStack.Remove(name);
        pageStack.Add(name);
        SetPanelVisible(name, true, immediate);
    }

    public void ShowPreviousPage()
    {
        // Going back needs two pages, so this never empties the stack.
        if (pageStack.Count < 2)
            return;
        RemoveTopPageFromStack();
        SetPanelVisible(GetCurrentPage(), true, false);
    }

    public void ShowPrevPageWithAnimControlDelay()
    {
        StartCoroutine(ShowPrevPageRoutine());
    }

    IEnumerator ShowPrevPageRoutine()
    {
        while (CPanel.uiAnimation > 0)
            yield return 0;
        ShowPreviousPage();
    }

    public void RemoveTopPageFromStack()
    {
        if (pageStack.Count > 0)
        {
            // The top is hidden before it is removed, while GetCurrentPage still names it.
            SetPanelVisible(GetCurrentPage(), false, false);
            pageStack.RemoveAt(pageStack.Count - 1);
        }
    }

    public void SetPanelVisible(string name, bool visible, bool immediate = false)
    {
        var panel = GetCPanelByName(name);
        if (panel != null)
            panel.SetVisible(visible, immediate);
    }

    public void SetCursor()
    {
        Cursor.visible = ProfileAssistant.main.local_profile.SystemCursor;
    }
}
