/*
 * Turns a dropdown item's numeric label into that world's localized map name. When the world is
 * locked, it also disables the item and grays the label.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorldsDropDownItem : MonoBehaviour
{
	public TMP_Dropdown dropdown;

	public int id;

	protected void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		GlobalItemContainer<int, MapCardData> worlds = ProfileAssistant.main.local_profile.worlds;
		// Keys of worlds in the Locked state; the parsed label id is looked up here.
		List<int> lockedIds = (from x in worlds.container.Where(x => x.Value.State == MapCardState.Locked)
			select x.Key).ToList();
		Toggle toggle = GetComponent<Toggle>();
		Transform label = transform.Find("ItemLabel");
		if (label)
		{
			// If the label is not a number, TryParse sets id to 0.
			int.TryParse(label.GetComponent<TextMeshProUGUI>().text, out id);
			label.GetComponent<TextMeshProUGUI>().text = LocalizationAssistant.main["Map" + id + "_MapName"];
			if (lockedIds.Contains(id) && toggle != null)
			{
				toggle.interactable = false;
				label.GetComponent<TextMeshProUGUI>().color = Color.gray;
			}
			else
			{
				toggle.interactable = true;
			}
		}
	}
}
