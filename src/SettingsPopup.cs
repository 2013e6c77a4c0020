/*
 * Keeps the fullscreen, system cursor and notification toggles in step with the screen state and
 * the saved profile; listeners are attached in OnEnable and detached in OnDisable, and Alt+Enter
 * messages feed back into the fullscreen toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : MonoBehaviour {
    public Toggle FullscreenToggle;
    public Toggle SystemCursorToggle;
    public Toggle NotificationsToggle;

    bool mExternalFullscreenChanges = false;

    void OnEnable() {
        Messenger.AddListener("AltEnterPressed", WindowModeChanged);
        // The screen state is read before the fullscreen listener is attached, so this first
        // assignment cannot start a resolution change.
        UpdateUIElements();
        if (FullscreenToggle)
            FullscreenToggle.onValueChanged.AddListener(SwitchFullscreen);
        if (SystemCursorToggle) {
            SystemCursorToggle.onValueChanged.AddListener(SwitchSystemCursorToggle);
            // The listener is already attached here, so if the saved value differs from the
            // toggle's current state, the change fires SwitchSystemCursorToggle and saves the
            // profile again.
            SystemCursorToggle.isOn = ProfileAssistant.main.local_profile.SystemCursor;
        }
        if (NotificationsToggle) {
            NotificationsToggle.isOn = ProfileAssistant.main.local_profile.AllowLocalNotifications;
        }
    }

    void OnDisable() {
        Messenger.RemoveListener("AltEnterPressed", WindowModeChanged);
        if (FullscreenToggle)
            FullscreenToggle.onValueChanged.RemoveListener(SwitchFullscreen);
        if (SystemCursorToggle)
            SystemCursorToggle.onValueChanged.RemoveListener(SwitchSystemCursorToggle);
    }

    void UpdateUIElements() {
        Debug.Log("UpdateUIElements message");
        if (FullscreenToggle) {
            FullscreenToggle.isOn = Screen.fullScreen;
        }
    }

    public void SwitchFullscreen(bool enbl) {
        Debug.LogFormat("SwitchFullscreen {0}, ExternalFullscreenChanges {1}", enbl, mExternalFullscreenChanges);
        ChangeWindowMode(enbl);
    }

    public void SwitchSystemCursorToggle(bool enbl) {
        Debug.LogFormat("SwitchSystemCursorToggle {0}", enbl);
        ProfileAssistant.main.local_profile.SystemCursor = enbl;
        ProfileAssistant.main.SaveUserInventory();
        UIAssistant.main.SetCursor();
    }

    public void SwitchNotificationToggle(bool enbl) {
        Debug.LogFormat("AllowLocalNotifications {0}", enbl);
        ProfileAssistant.main.local_profile.AllowLocalNotifications = enbl;
        ProfileAssistant.main.SaveUserInventory();
    }

    void WindowModeChanged() {
        mExternalFullscreenChanges = true;
        Debug.LogFormat("WindowModeChanged {0}", Screen.fullScreen);
        // Setting isOn to a new value raises onValueChanged, which runs SwitchFullscreen and,
        // through it, ChangeWindowMode with the inverse of the current fullscreen flag.
        FullscreenToggle.isOn = !Screen.fullScreen;
    }

    public static void ChangeWindowMode(bool enbl) {
        if (enbl) {
            var cur_res = Screen.currentResolution; //currentResolution
            // Fullscreen takes the monitor's current resolution, while windowed mode always uses a
            // fixed 1366x768 window.
            Screen.SetResolution(cur_res.width, cur_res.height, true);
        } else {
            Screen.SetResolution(1366, 768, false);
        }
    }
}
