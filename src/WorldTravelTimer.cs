/*
 * When enabled, checks whether the current map is temporarily unlocked with its open date still
 * ahead; if so it shows the children and starts a countdown written into a child text label each
 * second, otherwise it hides them.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;

public class WorldTravelTimer : MonoBehaviour {
    public string ShowAnimationName;
    public string HideAnimationName;

    //priate fields
    MapCardData mMapData;
    TextMeshProUGUI mTimerLabel;

    private void OnEnable() {
        mMapData = ProfileAssistant.main.local_profile.worlds[ProfileAssistant.main.local_profile.CurrentMap];
        if(mMapData.State == MapCardState.UnlockedTemporally && mMapData.OpenDate.Subtract(DateTime.Now).TotalSeconds > 0) {
            transform.ActivateAllChilds(true);
            GetComponent<Animation>().Play(ShowAnimationName);
            // Must be set before the coroutine starts, since every tick writes to it.
            mTimerLabel = GetComponentInChildren<TextMeshProUGUI>();
            StartCoroutine(TimerCoroutine());
            return;
        }

        transform.ActivateAllChilds(false);
    }

    private IEnumerator TimerCoroutine() {
        string timeStr = string.Empty;
        while (true) {
            TimeSpan diff = mMapData.OpenDate.Subtract(DateTime.Now);
            if (diff.TotalSeconds <= 0) {
                // Once the open date passes, shows "00" and ends the loop.
                mTimerLabel.text = "00";
                yield break;
            } else if (diff.TotalHours > 24) {
                // Units shrink as time runs down, e.g. 2 days 5 hours shows "2d 5h", and 90
                // minutes shows "1h 30m".
                timeStr = string.Format("{0:##}d {1:#0}h", Mathf.FloorToInt((float)diff.TotalDays), diff.Hours);
            } else if (diff.TotalHours > 1) {
                timeStr = string.Format("{0:##}h {1:#0}m", Mathf.FloorToInt((float)diff.TotalHours), diff.Minutes);
            } else if (diff.TotalMinutes >= 1) {
                timeStr = string.Format("{0:##}m {1:#0}s", Mathf.FloorToInt((float)diff.TotalMinutes), diff.Seconds);
            } else {
                timeStr = string.Format("{0:#0}s", diff.Seconds);
            }

            mTimerLabel.text = timeStr;
            // Refreshes roughly once a second.
            yield return new WaitForSeconds(1);
        }
    }   
}
