/*
 * Grants the player extra moves or extra time from this popup: each public handler wraps its
 * SessionAssistant call in an action, switches to the Field page, marks the session as playing,
 * and hands the action to a cloned icon flyer launched toward its target.
 */
using System;
using UnityEngine;

public class NoMoreMovesPopup : MonoBehaviour {
	static Action fEventAfterAD;
	static Action fEventAfterClickOk;

	public void AddExtraMoves() {
		AddExtra(() => {
            SessionAssistant.main.AddExtraMoves();
        });
    }

    public void AddExtraTime() {
        AddExtra(() => {
            SessionAssistant.main.AddExtraTime();
        });
    }

    void AddExtra(Action func) {
        // Clicks are ignored while any UI animation is running, so no flyer is spawned and no
        // bonus is queued.
        if (CPanel.uiAnimation > 0) 
            return;
        
        UIAssistant.main.ShowPage("Field");
        IconUIFlyer flyer = CreateFlyer(); 
        SessionAssistant.main.isPlaying = true;
        flyer.LaunchStraight(0.5f, func); 
    }

    IconUIFlyer CreateFlyer() {
        IconUIFlyer flyerRoot = GetComponentInChildren<IconUIFlyer>(false);
        GameObject flyerObj = Instantiate(flyerRoot.gameObject, SessionAssistant.main.BaseUI.transform);
        flyerObj.transform.position = flyerRoot.transform.position;

        IconUIFlyer flyer = flyerObj.GetComponent<IconUIFlyer>();
        flyer.inventoryName =  null;			//null - энергия
        flyer.inventoryValue = 5;
        FlyerTarget target = flyerObj.GetComponent<FlyerTarget>();
        flyer.flyerSource = target;

        return flyer;
    }
}
