/*
 * Component carrying one public string, TypeAddition, editable in the Inspector.
 */
using UnityEngine;

public class AchievParamBase : MonoBehaviour
{
    public string TypeAddition;
}
