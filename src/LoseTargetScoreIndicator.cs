/*
 * Compares the score with the target shown in a label once per enable, then shows the completed
 * image or a red "score / target" text.
 */
using UnityEngine;
using TMPro;

public class LoseTargetScoreIndicator : MonoBehaviour
{
	public GameObject ImageCompleted;
	public GameObject ImageUncompleted;

	public TextMeshProUGUI targetLabel;

	private bool _completed;

	void OnEnable()
	{
		_completed = false;
		ImageUncompleted.SetActive(false);
		ImageCompleted.SetActive(false);
	}


	void Update()
	{
		if (!_completed && targetLabel)
		{
			string text = targetLabel.text;
			int value;
			if (int.TryParse(text, out value))
			{
				int remain = value - SessionAssistant.main.score;

				// This is set before the branch so the check runs only once; for example, target
				// 5000 with score 3200 shows "3200 / 5000".
				_completed = true;
				if (remain <= 0)
				{
					ImageCompleted.SetActive(true);
					ImageUncompleted.SetActive(false);
					targetLabel.text = value.ToString();
				}
				else
				{
					ImageCompleted.SetActive(false);
					ImageUncompleted.SetActive(true);
					targetLabel.text = string.Format("{0} / {1}", SessionAssistant.main.score, value);
					targetLabel.color = Color.red;
				}
			}
		}
	}
}
