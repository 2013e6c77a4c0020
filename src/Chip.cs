using UnityEngine;

/// <summary>
/// A chip on the field.
/// </summary>
public class Chip : MonoBehaviour
{
}
