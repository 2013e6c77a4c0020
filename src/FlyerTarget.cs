using UnityEngine;

/// <summary>
/// Where icons of a kind land: a HUD counter with its icon and label, pulsed on arrival.
/// </summary>
public class FlyerTarget : MonoBehaviour
{
    public IconFlyer.FlyerType flyerType;
    public GameObject Icon;
    public GameObject Label;
    public float IconScaleFactor = 1.2f;
    public float LabelScaleFactor = 1.2f;
    // The flyer's scale on landing, for flyers leaving this object.
    public float ScaleOnFinish = 1f;
}
