using UnityEngine;

/// <summary>
/// A look of a chip with layers; the controller starts it when the chip comes to it.
/// </summary>
public class ChipStateBase : MonoBehaviour
{
    public Sprite sprite;

    protected ChipStateController mController;

    public virtual void Initialize(ChipStateController controller)
    {
        mController = controller;
        if (sprite)
        {
            GetComponentInChildren<SpriteRenderer>().sprite = sprite;
        }
    }
}
