/*
 * Holds a reward's two prefab references, one for the UI and one for the map.
 */
using UnityEngine;

public class RewardPrefab : MonoBehaviour
{
	public RectTransform UIPrefab;
	public Transform MapPrefab;
}
