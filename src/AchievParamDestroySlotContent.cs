/*
 * Empty subclass; only the inherited TypeAddition field applies.
 */
using UnityEngine;

public class AchievParamDestroySlotContent : AchievParamBase
{
}
