/*
 * Declares an empty component that adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
public class LifeLosePopup : MonoBehaviour {
}
