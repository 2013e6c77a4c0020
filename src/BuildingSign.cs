/*
 * Declares only a sign kind, Green or Red, with no behaviour.
 */
using UnityEngine;

public class BuildingSign : MonoBehaviour
{
    public enum SignType
    {
        Green,
        Red
    }
}
