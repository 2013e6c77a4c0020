/*
 * Pairs a help page object with its show rule and reads or writes its done flag in the local
 * profile's helpRunDict, keyed by the object's name.
 */
using ZXSettingsManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class HelpItem
{
    public GameObject helpObj;
    public ShowLaw showLaw;
    public string stringName
    {
        get
        {
            return helpObj.name;
        }
    }

    public bool IsDeactivated()
    {
        var helpIsDone = ProfileAssistant.main.local_profile.helpRunDict[stringName];
        // Any stored value above zero counts as done.
        return helpIsDone > 0;
    }
    public void PageClosedByCloseButton()
    {
        // afterLose pages are marked done on any close; untilDeactivated pages are marked done
        // only when a child Toggle exists and is on.
        if (showLaw == ShowLaw.afterLose)
        {
            ProfileAssistant.main.local_profile.helpRunDict[stringName]=1;
        }
        else if (showLaw == ShowLaw.untilDeactivated)
        {
             var toggle = helpObj.transform.GetComponentInChildren<Toggle>();
            if (toggle && toggle.isOn)
            {
                ProfileAssistant.main.local_profile.helpRunDict[stringName]=1;
            }
        }
        // The profile is saved on every close, even when no flag changed.
        ProfileAssistant.main.SaveUserInventory();
    }
}
