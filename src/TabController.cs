using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tabs over pages: on each opening every page is prepared (filled) and the last shown tab is
/// shown again; a tab's button calls ShowTab with its index. Only the shown page stays active.
/// </summary>
public class TabController : MonoBehaviour
{
    public List<TabPage> Pages = new List<TabPage>();
    public int CurrentTab;
    public string TabSound = "TabChanged";

    void OnEnable()
    {
        foreach (var page in Pages)
            page.Prepare();
        if (CurrentTab < 0 || CurrentTab >= Pages.Count || !Pages[CurrentTab].Active)
            CurrentTab = Mathf.Max(0, Pages.FindIndex(x => x.Active));
        Show(CurrentTab);
    }

    public void ShowTab(int index)
    {
        if (index < 0 || index >= Pages.Count || !Pages[index].Active || index == CurrentTab)
            return;
        AudioAssistant.Shot(TabSound);
        Show(index);
    }

    void Show(int index)
    {
        CurrentTab = index;
        for (int i = 0; i < Pages.Count; i++)
            Pages[i].gameObject.SetActive(i == index && Pages[i].Active);
        if (index < Pages.Count && Pages[index].Active)
            Pages[index].Show();
    }
}
