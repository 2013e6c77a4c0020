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
		// Keys of worlds still Locked; items whose id is among them are disabled and greyed.
		List<int> source = (from x in worlds.container.Where((KeyValuePair<int, MapCardData> x) => x.Value.State == MapCardState.Locked)
			select x.Key).ToList();
		Toggle component = base.gameObject.GetComponent<Toggle>();
		Transform transform = base.transform.Find("ItemLabel");
		if ((bool)transform)
		{
			string s = ((TMP_Text)transform.gameObject.GetComponent<TextMeshProUGUI>()).text;
			// The label's starting text is read as the world number; on a failed parse, id becomes
			// 0.
			int.TryParse(s, out id);
			((TMP_Text)transform.gameObject.GetComponent<TextMeshProUGUI>()).text = LocalizationAssistant.main["Map" + id + "_MapName"];
			if (source.Contains(id) && component != null)
			{
				component.interactable = false;
				((Graphic)transform.gameObject.GetComponent<TextMeshProUGUI>()).color = Color.gray;
			}
			else
			{
				component.interactable = true;
			}
		}
	}
}
