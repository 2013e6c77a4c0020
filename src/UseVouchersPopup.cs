/*
 * Shows or hides child elements depending on whether the profile still has its first free travel,
 * then opens the first map tutorial once UI animations have finished; FreeTraveling clears that
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;

public class UseVouchersPopup : MonoBehaviour {
    void OnEnable() {
        bool showFreeTravel = ProfileAssistant.main.local_profile.FirstTraveling;
        ObjectActiveValue[] valueObjects = GetComponentsInChildren<ObjectActiveValue>(true);
        foreach (var valueObject in valueObjects) {
            // A child stays active only when its ActiveValue equals FirstTraveling, so the true
            // and false variants swap when the flag changes.
            valueObject.gameObject.SetActive(showFreeTravel == valueObject.ActiveValue);
            DebugHelper.LogFormat(DebugName.MapTutorials, "UseVouchersPopup obj name={0} set Active={1}", valueObject.gameObject.name, showFreeTravel == valueObject.ActiveValue);
        }
        Timing.RunCoroutine(OpenTutor());
    }

    IEnumerator<float> OpenTutor() {
        while (CPanel.uiAnimation > 0)
            yield return 0;

        CallMapTutorial tutorial = this.GetComponentInChildren<CallMapTutorial>();
        if (tutorial && tutorial.CanShowTutorial(0)) {
            tutorial.OpenMapObjTutorial(0);
        }
    }

    //отключить показ бесплатного перемещения
    public void FreeTraveling() {
        ProfileAssistant.main.local_profile.FirstTraveling = false;
        DebugHelper.LogFormat(DebugName.MapTutorials, "FreeTravelingPressed");
    }
}
