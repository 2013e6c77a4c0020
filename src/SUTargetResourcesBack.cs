/*
 * When enabled, refreshes level colors and every child resource mask, then shows or hides all
 * direct children together.
 */
using System.Linq;
using UnityEngine;

public class SUTargetResourcesBack : MonoBehaviour
{
	private void OnEnable()
	{
		LevelProfile.main.RefreshColors();
		SUTargetResourceMask[] masks = transform.GetComponentsInChildren<SUTargetResourceMask>(includeInactive: true);
		foreach (SUTargetResourceMask mask in masks)
		{
			mask.Refresh();
		}
		// activeSelf ignores ancestors, so a mask counts as active even under a hidden parent.
		bool anyActive = masks.Count(x => x.gameObject.activeSelf) > 0;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(anyActive);
		}
	}
}
