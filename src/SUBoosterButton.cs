using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster on the level popup: a tap puts it in the bag of boosters the level starts with, or
/// takes it out again; with none left it opens its shop page.
/// </summary>
[RequireComponent(typeof(Button))]
public class SUBoosterButton : MonoBehaviour
{
    // The boosters chosen for the next level.
    public static List<string> bag = new List<string>();

    public string boosterItemId;
    public Sprite visualPartIcon;
    [HideInInspector]
    public SUBoosterList boosterList;
    [HideInInspector]
    public bool FreeBooster;

    public static void Reset()
    {
        bag.Clear();
    }

    /// <summary>
    /// Runs once the list has made the button and linked itself.
    /// </summary>
    public void DefferedAwake()
    {
        boosterList.boosterRealObjList.Add(gameObject);
        foreach (ItemCounter counter in GetComponentsInChildren<ItemCounter>(true))
        {
            counter.itemID = boosterItemId;
            counter.Refresh();
        }
        if (visualPartIcon)
        {
            transform.Find("Icon").GetComponent<Image>().sprite = visualPartIcon;
        }
        GetComponent<Button>().onClick.AddListener(OnClick);
        SetActivity();
        RefreshFreeSUBooster();
    }

    bool Unlocked
    {
        get { return ProfileAssistant.main.UnlockAllBoosters || ProfileAssistant.main.local_profile.inventoryItemsActivator.IsItemActivated(boosterItemId); }
    }

    public void SetActivity()
    {
        transform.Find("Locked").gameObject.SetActive(!Unlocked);
        ShowingLogic();
    }

    /// <summary>
    /// Marks the booster when it is in the bag.
    /// </summary>
    public void ShowingLogic()
    {
        transform.Find("Selected").gameObject.SetActive(bag.Contains(boosterItemId));
    }

    public void RefreshFreeSUBooster()
    {
        foreach (CounterFreeControl counter in GetComponentsInChildren<CounterFreeControl>(true))
        {
            counter.FreeBooster = FreeBooster;
            counter.Refresh();
        }
    }

    void OnClick()
    {
        if (!Unlocked)
        {
            return;
        }
        if (bag.Contains(boosterItemId))
        {
            bag.Remove(boosterItemId);
        }
        else if (ProfileAssistant.main.local_profile[boosterItemId] > 0)
        {
            bag.Add(boosterItemId);
        }
        else
        {
            UIAssistant.main.ShowPage("win_" + boosterItemId);
        }
        ShowingLogic();
    }
}
