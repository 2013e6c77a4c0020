/*
 * Holds a ContentColorItem reference for other components; Awake does nothing.
 */
using UnityEngine;

public class FieldColorBlocker : MonoBehaviour
{
    public ContentColorItem ColorItem;
    private void Awake()
    {
    }
}
