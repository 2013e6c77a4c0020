/*
 * Shows help pages one after another. When enabled with autoRun on, or when StartHelpSequenceShow
 * is called, it queues each item not yet marked done, wires each item's Close button to
 * CloseFirstItem, and shows the first page. Each close records the item's state, drops it from the
 * queue and shows the next page. Pages open through UIAssistant only once CPanel.uiAnimation
 * reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpShow : MonoBehaviour
{
    [SerializeField]public HelpItem[] helpArr;
    private List<HelpItem> activeHelpQueue = new List<HelpItem>();
    public bool autoRun = true;
    private void OnEnable()
    {
        activeHelpQueue.Clear();
        if (autoRun)  StartHelpSequenceShow();
    }

    public void StartHelpSequenceShow()
    {
        activeHelpQueue.Clear();
        foreach (var item in helpArr)
        {
            if (!item.IsDeactivated())
            {
                activeHelpQueue.Add(item);
            }
        }
        foreach (var item in activeHelpQueue)
        {
            Debug.Log(string.Format("0! before listener enum {0} ", item.stringName));
            // Removing the listener before adding it keeps a restarted sequence from attaching
            // CloseFirstItem twice to the same button.
            ZXExtensions.FindDeepChild(item.helpObj.transform, "Close", true).GetComponent<Button>().onClick.RemoveListener(CloseFirstItem);
            ZXExtensions.FindDeepChild(item.helpObj.transform, "Close", true).GetComponent<Button>().onClick.AddListener(CloseFirstItem);
        }
        // If the head item has already been marked done, no page is shown here and the queue stays
        // as it is.
        if (activeHelpQueue.Count > 0&&!activeHelpQueue[0].IsDeactivated()) StartCoroutine(ShowHelpItem(activeHelpQueue[0].stringName));
        
    }
    void CloseFirstItem()
    {
      
        if (activeHelpQueue.Count==0) return;
        // The listener is detached from the head item, which is the page shown last.
        ZXExtensions.FindDeepChild( activeHelpQueue[0].helpObj.transform,"Close",true).GetComponent<Button>().onClick.RemoveListener(CloseFirstItem);
        activeHelpQueue[0].PageClosedByCloseButton();
        activeHelpQueue.RemoveAt(0);
        if (activeHelpQueue.Count!=0&&!activeHelpQueue[0].IsDeactivated()) {
            StartCoroutine(ShowHelpItem(activeHelpQueue[0].stringName));}
    }
   
      
    /// <summary>
    /// Waits frame by frame while CPanel.uiAnimation is positive, so the page does not open during
    /// a running UI animation.
    /// </summary>
    IEnumerator ShowHelpItem(string name)
    {
        while (CPanel.uiAnimation > 0) yield return 0;        
        UIAssistant.main.ShowPage(name);
    }
}
