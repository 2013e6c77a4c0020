/*
 * Shows the session score as text, easing toward it by 30% of the gap each frame and snapping once
 * that step would be 3 or less.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class ScoreCounter : MonoBehaviour {
	private TextMeshProUGUI label;

	private float target;

	private float current;

	private void Awake() {
		label = GetComponent<TextMeshProUGUI>();
	}

	private void OnEnable() {
		current = SessionAssistant.main.score;
	}

	void Update() {
		target = SessionAssistant.main.score;
		var stepFloat = (target - current) * 0.30f;
		// When the score falls, the gap is negative, so this branch is taken and the label snaps
		// straight down.
		var step = stepFloat > 3 ? stepFloat : Mathf.Abs(target - current);
		this.current = Mathf.MoveTowards(this.current, this.target, step);

		this.label.text = Mathf.RoundToInt(this.current).ToString();
	}
}
