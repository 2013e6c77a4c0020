/*
 * Shows the building inventory count for ItemID, and lowers that count by the given amount when
 * told to change.
 */
using UnityEngine;
using TMPro;

public class ResourceTargetMask : TargetMaskBase
{
	public TextMeshProUGUI Counter;
	public string ItemID;

	void OnEnable()
	{
		UpdateCounter();
	}

	public void UpdateCounter(bool withAnimation = false)
	{
		if (!string.IsNullOrEmpty(ItemID))
		{
			int value = SessionAssistant.main.buildingInventory[ItemID];

			// With animation the label is set only through a CounterIncrementer; if none is
			// present, the text stays as it was.
			if (withAnimation)
			{
				CounterIncrementer incrementer = Counter.GetComponent<CounterIncrementer>();
				if (incrementer)
				{
					incrementer.SetValue(value);
				}
			}
			else
			{
				Counter.text = value.ToString();
			}
		}
	}

	public override void ChangeOrUpdateCounter(int val)
	{
		SessionAssistant.main.buildingInventory[ItemID] -= val;
		UpdateCounter(true);
	}
}
