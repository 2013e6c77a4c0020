/*
 * Freezes the session's time counter for freezeSeconds when the booster activates. A freeze icon
 * flies to the time counter, and the freeze and its unfreeze timer start only when it arrives. The
 * booster reports success and destroys itself right away either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MEC;
using UnityEngine;
using Random = UnityEngine.Random;

public class ZXSUBoosterFreezeTime : SUBoosterBase {
    public int freezeSeconds = 60;

    public GameObject freezeActionPrefab;
    public GameObject flyerUIPrefab;

    protected override void BoosterActivation() {
        //Freeze time
        var target = FindObjectsOfType<FlyerTarget>().FirstOrDefault(x=>x.flyerType == IconFlyer.FlyerType.Time);
        // A level with no clock has no time counter to fly to.
        if (Launcher != null && target) {
            // Reuses a pooled freeze UI object if there is one, otherwise instantiates the prefab
            // under the base UI.
            var flyerUI = PoolManager.main.GetObject("FreezeTimeUI");
            if (!flyerUI) {
                flyerUI = Instantiate(flyerUIPrefab, SessionAssistant.main.BaseUI.transform);
            }

            Launcher.MoveToTargetUI(target.gameObject, flyerUI, () => {
                var poolObject = flyerUI.GetComponent<PoolObject>();
                poolObject.ReturnToPool();
                // If time is already frozen, the running timer is not extended or restarted.
                if (!SessionAssistant.main.timeIsFreeze) {
                    SessionAssistant.main.timeIsFreeze = true;
                    // Runs on MEC's Timing rather than this component, so the timer keeps going
                    // after Destroy(gameObject).
                    Timing.RunCoroutine(RunTimerForFreezingCoroutine());
                }
            });
        }

        // Runs even when no flight started.
        StartCoroutine(BoosterRoutine());
    }

    IEnumerator<float> RunTimerForFreezingCoroutine() {
        yield return Timing.WaitForSeconds(freezeSeconds);
        SessionAssistant.main.timeIsFreeze = false;
    }

    IEnumerator BoosterRoutine() {
        Debug.Log("FreezeTime");
        BoosterSuccess();
        Destroy(gameObject);
        yield return 0;
    }
}
