/*
 * Shows whether a lose-screen goal was met by comparing two numeric label texts, gained and
 * target. Init hides the images and labels. UpdateCompletedParam then refreshes both labels,
 * parses them and shows either the completed image with a white target, or the uncompleted image
 * with red labels. OnEnable runs both steps unless StartManually is set, in which case a caller
 * invokes InitAndUpdate.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoseTargetIndicator : MonoBehaviour
{
	public bool StartManually = false;
	/// <summary>
	/// Switches the rule: when set, the goal is met once gained reaches the target; otherwise it is
	/// met once gained is zero or less.
	/// </summary>
	public bool InvertedCounter = false;

	public GameObject ImageCompleted;
	public GameObject ImageUncompleted;

	public TextMeshProUGUI gainedLabel;
	public TextMeshProUGUI slashLabel;
	public TextMeshProUGUI targetLabel;

	void OnEnable()
	{
		if (!StartManually)
		{
			InitAndUpdate();
		}
	}

	public void InitAndUpdate()
	{
		Init();

		// Without a target label there is nothing to compare, so the indicator stays fully hidden.
		if (targetLabel)
		{
			UpdateCompletedParam();
		}
	}

	public void Init()
	{
		ImageCompleted.SetActive(false);
		ImageUncompleted.SetActive(false);

		// The target label is optional here, but the images, the slash label and the gained label
		// must be assigned.
		JalvitoLabel targetJalvito = targetLabel ? targetLabel.GetComponent<JalvitoLabel>() : null;
		if (targetJalvito)
		{
			targetJalvito.Init();
		}

		if (targetLabel)
		{
			targetLabel.gameObject.SetActive(false);
		}
		slashLabel.gameObject.SetActive(false);

		JalvitoLabel gainedJalvito = gainedLabel.GetComponent<JalvitoLabel>();
		if (gainedJalvito)
		{
			gainedJalvito.Init();
		}

		gainedLabel.gameObject.SetActive(false);
	}

	void Update()
	{
	}

	void UpdateCompletedParam()
	{
		int valueGained;
		JalvitoLabel gainedJalvito = gainedLabel.GetComponent<JalvitoLabel>();
		if (gainedJalvito)
		{
			gainedJalvito.UpdateLabel();
		}
		// The check is made on the rendered label text, so each JalvitoLabel must refresh before
		// it is read.
		string textGained = gainedLabel.text;

		int valueNeeded;
		JalvitoLabel targetJalvito = targetLabel.GetComponent<JalvitoLabel>();
		if (targetJalvito)
		{
			targetJalvito.UpdateLabel();
		}
		string textNeeded = targetLabel.text;

		// If either text fails to parse, nothing is shown, because Init hid everything.
		if (int.TryParse(textGained, out valueGained) && int.TryParse(textNeeded, out valueNeeded))
		{
			if ((InvertedCounter && valueGained >= valueNeeded) || 
				(!InvertedCounter && valueGained <= 0))
			{
				ImageCompleted.SetActive(true);
				ImageUncompleted.SetActive(false);

				targetLabel.gameObject.SetActive(true);
				targetLabel.color = Color.white;
				slashLabel.gameObject.SetActive(false);

				gainedLabel.gameObject.SetActive(false);
			}
			else
			{
				ImageCompleted.SetActive(false);
				ImageUncompleted.SetActive(true);

				targetLabel.gameObject.SetActive(true);
				targetLabel.color = Color.red;
				slashLabel.gameObject.SetActive(true);
				slashLabel.color = Color.red;

				gainedLabel.gameObject.SetActive(true);
				gainedLabel.color = Color.red;

				// Example, normal mode: target 20 and gained 5 shows 15 still to go; inverted mode
				// with gained 12 shows 12.
				if (InvertedCounter)
				{
					gainedLabel.text = valueGained.ToString();
				}
				else
				{
					gainedLabel.text = (valueNeeded - valueGained).ToString();
				}
			}
		}
	}
}
