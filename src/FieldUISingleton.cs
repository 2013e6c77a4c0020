/*
 * Exposes the most recently awakened instance through the static main field.
 */
using UnityEngine;

public class FieldUISingleton : MonoBehaviour
{
    public static FieldUISingleton main;

    private void Awake()
    {
        main = this;
    }
}
