/*
 * Each frame it parses its first child label and hides that label once the number is zero or less.
 */
using UnityEngine;
using TMPro;

public class SUTargetScoreIndicator : MonoBehaviour
{
	private TextMeshProUGUI _targetLabel;

	void Start()
	{
		_targetLabel = GetComponentInChildren<TextMeshProUGUI>();
	}

	void Update()
	{
		string text = _targetLabel.text;
		int value;
		if (int.TryParse(text, out value))
		{
			int remain = value;

			if (remain <= 0)
			{
				_targetLabel.gameObject.SetActive(false);
			}
		}
	}
}
