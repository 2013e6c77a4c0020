/*
 * Lets Escape (the Android back key) click only the most recently enabled back button. Each
 * instance adds its Button to a shared static list in OnEnable and removes it in OnDisable. Update
 * clicks the button only when it is last in that list, escape isn't locked globally and the button
 * is interactable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AndroidBackButton : MonoBehaviour
{
    private static List<Button> backButtons = new List<Button>();

    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    void Update()
    {
        if (IsActiveInPage())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (UIAssistant.isEscapeLocked() || IsLocked())
                    return;

                button.onClick.Invoke();
            }
        }
    }

    private bool IsActiveInPage() 
    {
        int index = backButtons.FindIndex(x => x == button);
        // With A then B enabled, only B (index 1 = Count - 1) reacts; disabling B makes A active
        // again.
        return backButtons.Count - 1 == index;
    }
    public bool IsLocked() 
    {
        return !button.interactable;
    }
    private void OnEnable()
    {
        backButtons.Add(button);
    }
    private void OnDisable()
    {
        backButtons.Remove(button);
    }
}
