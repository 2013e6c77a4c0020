/*
 * Shows itself only when the current level's trailer group exists and contains ResourceName, and
 * reports that result.
 */
using UnityEngine;

public class TrailerResourceMask : ResourceMaskBase
{
	public string ResourceName;

	public override bool Refresh()
	{
		TrailerGroupItemInfo groupInfo = TrailerGroupsAssistant.main.GetGroupForLevelProfile(LevelProfile.main);
		bool exist = groupInfo != null && groupInfo.Exists(ResourceName);
		this.gameObject.SetActive(exist);
		return exist;
	}
}
