/*
 * Reads the first touch each frame while a session is playing. A press picks the slot under it.
 * Once the drag passes half a slot's spacing, the drag's main axis picks the neighbour, and both
 * slots go to SessionAssistant to swap. mPressed carries the press across frames and clears on
 * release or after one swap attempt, so a drag makes at most one swap.
 */
using UnityEngine;

/// <summary>
/// Turns a touch on the field into a swap: press a chip and drag toward a neighbour.
/// </summary>
public class ControlAssistant : MonoBehaviour
{
    public static ControlAssistant main;

    Slot mPressed;
    Vector2 mPressPoint;

    void Awake()
    {
        main = this;
    }

    void Update()
    {
        if (Input.touchCount == 0 || !SessionAssistant.main.isPlaying)
        {
            return;
        }
        var touch = Input.GetTouch(0);
        Vector2 point = SessionAssistant.main.FieldCamera.ScreenToWorldPoint(touch.position);
        if (touch.phase == TouchPhase.Began)
        {
            mPressed = SlotAt(point);
            mPressPoint = point;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            mPressed = null;
        }
        else if (mPressed && (point - mPressPoint).magnitude > ProjectParameters.main.slot_offset * 0.5f)
        {
            var delta = point - mPressPoint;
            // For example, delta (0.3, -0.8) has |y| > |x| and y < 0, so it gives Bottom; equal
            // magnitudes fall to the vertical sides.
            Side side = Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? (delta.x > 0 ? Side.Right : Side.Left) : (delta.y > 0 ? Side.Top : Side.Bottom);
            var target = mPressed[side];
            if (target)
            {
                SessionAssistant.main.SwapByPlayer(mPressed, target);
            }
            // Cleared even when there is no neighbour, so the player must press again to try
            // another swap.
            mPressed = null;
        }
    }

    /// <summary>
    /// The slot under the touch, or null.
    /// </summary>
    public Slot GetSlotFromTouch()
    {
        return SlotAt(GetVectorFromTouch());
    }

    /// <summary>
    /// Where the touch is on the field.
    /// </summary>
    public Vector2 GetVectorFromTouch()
    {
        // Reads Input.mousePosition, not a touch.
        return SessionAssistant.main.FieldCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    static Slot SlotAt(Vector2 point)
    {
        // A slot matches when the point lies in the square of one slot spacing centred on it; if
        // squares overlap, the first slot in Slot.all's order wins.
        float half = ProjectParameters.main.slot_offset * 0.5f;
        foreach (var slot in Slot.all.Values)
        {
            Vector2 position = slot.transform.position;
            if (Mathf.Abs(point.x - position.x) <= half && Mathf.Abs(point.y - position.y) <= half)
            {
                return slot;
            }
        }
        return null;
    }
}
