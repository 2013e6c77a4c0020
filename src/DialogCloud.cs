using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// A speech cloud: shows its messages in turn and fires OnFinishEvent when it hides.
/// </summary>
public class DialogCloud : MonoBehaviour
{
    public delegate void FinishDelegate(DialogCloud dialog);
    public event FinishDelegate OnFinishEvent;

    public TextMeshProUGUI text;
    public bool AutoClose = true;
    public float showTime = 3f;
    [HideInInspector]
    public DialogCloudDirection direction;
    [HideInInspector]
    public List<DialogCloudInfo> info;

    int current;
    bool hidden;

    public void ShowDialog()
    {
        current = 0;
        gameObject.SetActive(true);
        text.text = info[current].Message;
        if (AutoClose)
            StartCoroutine(AutoCloseRoutine());
    }

    IEnumerator AutoCloseRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(showTime);
            CloseButtonPressed();
        }
    }

    /// <summary>
    /// Shows the next message, or hides the cloud after the last.
    /// </summary>
    public void CloseButtonPressed()
    {
        current++;
        if (current < info.Count)
            text.text = info[current].Message;
        else
            Hide();
    }

    public void Hide()
    {
        if (hidden)
            return;
        hidden = true;
        Destroy(gameObject);
    }

    // The cloud reports finished once it is gone, at the end of the frame.
    void OnDestroy()
    {
        if (hidden && OnFinishEvent != null)
            OnFinishEvent(this);
    }
}
