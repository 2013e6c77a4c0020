using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One tab of a TabController: the page under it, its button and badge name, and the callbacks
/// that fill the page (OnPrepare, each time the controller opens) and refresh it (OnShow, each
/// time it becomes the shown tab).
/// </summary>
public class TabPage : MonoBehaviour
{
    [Serializable]
    public class TabPageEvent : UnityEvent<TabPage>
    {
    }

    public NotificationCounterNames NotificationName;
    public GameObject TabButton;
    public TabPageEvent OnPrepare = new TabPageEvent();
    public TabPageEvent OnShow = new TabPageEvent();

    bool mActive = true;

    /// <summary>
    /// False leaves the tab out: its button and page are hidden until the next prepare.
    /// </summary>
    public bool Active
    {
        get { return mActive; }
        set
        {
            mActive = value;
            if (TabButton)
                TabButton.SetActive(value);
            if (!value)
                gameObject.SetActive(false);
        }
    }

    public void Prepare()
    {
        Active = true;
        gameObject.SetActive(true);
        OnPrepare.Invoke(this);
    }

    public void Show()
    {
        OnShow.Invoke(this);
    }
}
