using UnityEngine;

/// <summary>
/// A flyer's target that names the point its flyers land on.
/// </summary>
public interface IFlyerTargetAnchor
{
    Transform GetTargetAnchor();
}
