/*
 * Shows the level's goal count for one color, and hides itself when the color is unset or its
 * count is not above NoTarget.
 */
using UnityEngine;
using TMPro;

public class SUTargetColorMask : MonoBehaviour
{
	public ContentColorItem ColorItem;
	public TextMeshProUGUI counter;

	void OnEnable()
	{
		UpdateCounter();
	}

	void Update()
	{

	}

	public void UpdateCounter()
	{
		if (ColorItem != null && ColorItem.colorId > 0)
		{
			// colorId is one-based: color 1 reads index 0.
			int value = LevelProfile.main.countOfEachTargetCount[ColorItem.colorId - 1];

			counter.text = value.ToString();
			this.gameObject.SetActive(value > SessionAssistant.NoTarget);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}
}
