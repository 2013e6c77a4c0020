/*
 * Refreshes every child resource mask, then hides all direct children if no mask exists, or
 * activates them all otherwise.
 */
using UnityEngine;

public class TrailerResourcesLayout : MonoBehaviour
{
	void OnEnable()
	{
		bool hasObjects = false;
		ResourceMaskBase[] childBlocks = this.transform.GetComponentsInChildren<ResourceMaskBase>(true);
		foreach (ResourceMaskBase block in childBlocks)
		{
			if(block.Refresh())
			{
				hasObjects = true;
			}
		}

		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(hasObjects);
		}
	}
}
