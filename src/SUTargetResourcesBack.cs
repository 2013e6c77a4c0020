using System.Linq;
using UnityEngine;

public class SUTargetResourcesBack : MonoBehaviour
{
	private void OnEnable()
	{
		LevelProfile.main.RefreshColors();
		bool flag = false;
		SUTargetResourceMask[] componentsInChildren = transform.GetComponentsInChildren<SUTargetResourceMask>(includeInactive: true);
		foreach (SUTargetResourceMask sUTargetResourceMask in componentsInChildren)
		{
			sUTargetResourceMask.Refresh();
		}
		// Read after the refresh loop, since Refresh may toggle masks; the children show only
		// while some mask remains active.
		flag = componentsInChildren.Count((SUTargetResourceMask x) => x.gameObject.activeSelf) > 0;
		foreach (Transform item in transform)
		{
			item.gameObject.SetActive(flag);
		}
	}
}
