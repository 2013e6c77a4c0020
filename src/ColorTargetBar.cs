/*
 * Shows six target counters from SessionAssistant, each item visible only while its count exceeds
 * NoTarget; updates stop when no ModeMask visible entry is a level target.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class ColorTargetBar : MonoBehaviour
{
	public Transform[] items;
	public TextMeshProUGUI[] counters;
	ModeMask modeMask;
	int count;
	bool active = true;

	void Awake()
	{
		modeMask = GetComponent<ModeMask>();
	}

	void OnEnable()
	{
		// Without a ModeMask, active keeps its true default and nothing is hidden.
		if (!modeMask)
			return;

		active = false;
		for (int i = 0; i < 6; i++)
			items[i].gameObject.SetActive(false);

		foreach (var t in modeMask.visibleMask)
		{
			if (LevelProfile.main.targets.Contains(t))
			{
				active = true;
				break;
			}
		}
	}

	void Update()
	{
		if (!active)
			return;

		for (int i = 0; i < 6; i++)
		{
			count = SessionAssistant.main.countOfEachTargetCount[i];
			counters[i].text = count.ToString();
			items[i].gameObject.SetActive(count > SessionAssistant.NoTarget);
		}
	}
}
