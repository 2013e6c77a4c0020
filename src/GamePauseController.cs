/*
 * Gives game code one static handle for pausing by driving the required PauseController, and also
 * pauses and resumes MEC coroutines. A flag makes repeated Pause or Resume calls change the
 * coroutines only once. AddSlots and RemoveSlots add or remove the slot folder as a paused canvas
 * object.
 */
using EleckTek;
using UnityEngine;

[RequireComponent(typeof(PauseController))]
public class GamePauseController : MonoBehaviour
{
    public static GamePauseController main;
    private PauseController Controller;
    private bool mPaused;

    void Awake()
    {
        // The most recent Awake wins, and main stays null until an Awake has run.
        main = this;
        Controller = GetComponent<PauseController>();
    }

    public void Pause()
    {
        if (!mPaused)
            MEC.Timing.PauseCoroutines();
        mPaused = true;
        Controller.activatePause = true;
    }

    public void Resume()
    {
        if (mPaused)
            MEC.Timing.ResumeCoroutines();
        mPaused = false;
		Controller.activatePause = false;
    }

    public void AddSlots()
    {
        Controller.gameObjectAttributes.Add(new EleckTek.PauseTypes.GameObjectAttributes
        {
            gameObject = Slot.folder.gameObject,
            affects = EleckTek.PauseTypes.GameObjectAttributes.PausingAffects.CANVAS_OBJECT
        });
    }

    public void RemoveSlots()
    {
        // Find returns only the first matching entry, so after two AddSlots calls one entry still
        // remains.
        var slotsEntry = Controller.gameObjectAttributes.Find(x => x.gameObject == Slot.folder.gameObject);
        if (slotsEntry != null)
            Controller.gameObjectAttributes.Remove(slotsEntry);
    }
}
