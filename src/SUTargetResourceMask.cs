/*
 * Shows itself only when a level color item has the given color name, and reports that result.
 */
using UnityEngine;

public class SUTargetResourceMask : ResourceMaskBase
{
	public string colorName;

	public override bool Refresh()
	{
		bool exist = false;
		foreach (ContentColorItem item in LevelProfile.main.colorItems)
		{
			if (item.colorName == colorName)
			{
				exist = true;
			}
		}

		this.gameObject.SetActive(exist);
		return exist;
	}
}
