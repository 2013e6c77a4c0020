/*
 * Declares an empty MonoBehaviour subclass with no fields or behavior.
 */
using UnityEngine;

public class ObjectGeneratorBase : MonoBehaviour
{
}
