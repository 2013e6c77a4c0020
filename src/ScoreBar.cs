/*
 * Drives a UI slider that fills as the session score rises. It maps the score onto a
 * piecewise-linear track whose three breakpoints are the star positions from ScoreAssistant. Each
 * frame, Update reads the score and level thresholds, eases the shown value toward the target, and
 * raises onStarGet as progress crosses each star position, storing the count in
 * SessionAssistant.main.stars. OnEnable resets the bar to empty, and both methods do nothing until
 * a session exists.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class ScoreBar : MonoBehaviour {
	/// <summary>
	/// Defaults to a no-op so it can be invoked without a null check; subscribers receive the star
	/// just reached.
	/// </summary>
	public static System.Action<StarType> onStarGet = a => { };
	private Slider slider;

	private float target;

	private float current;

	private void Awake() {
		slider = GetComponent<Slider>();
	}

	private void OnEnable() {
		if (SessionAssistant.main == null) {
			return;
		}

		target = 0;
		current = 0;
		this.slider.value = 0;
	}

	void Update() {
		if (SessionAssistant.main == null) {
			return;
		}

		float progress = 0f;
		// Example: with firstStarScore 1000, FirstStarPosition 0.3 and a score of 500, progress is
		// 0.5 * 0.3 = 0.15.
		if (SessionAssistant.main.score <= LevelProfile.main.firstStarScore) {
			progress = ((float)SessionAssistant.main.score / (float)LevelProfile.main.firstStarScore) * ScoreAssistant.main.FirstStarPosition;
		}
		else if (SessionAssistant.main.score <= LevelProfile.main.secondStarScore) {
			progress = ((float)(SessionAssistant.main.score - LevelProfile.main.firstStarScore) / (float)(LevelProfile.main.secondStarScore - LevelProfile.main.firstStarScore)
				* (ScoreAssistant.main.SecondStarPosition - ScoreAssistant.main.FirstStarPosition)) + ScoreAssistant.main.FirstStarPosition;
		}
		else {
			progress = ((float)(SessionAssistant.main.score - LevelProfile.main.secondStarScore) / (float)(LevelProfile.main.thirdStarScore - LevelProfile.main.secondStarScore)
				* (ScoreAssistant.main.ThirdStarPosition - ScoreAssistant.main.SecondStarPosition)) + ScoreAssistant.main.SecondStarPosition;
		}

		// Converts progress back into score units divided by the bar extension; the target is
		// capped at thirdStarScore times ScoreBarExtention.
		var realProgress = LevelProfile.main.thirdStarScore * (progress / ScoreAssistant.main.ScoreBarExtention);
		target = Mathf.Min(realProgress, LevelProfile.main.thirdStarScore * ScoreAssistant.main.ScoreBarExtention);

		// Closes 30% of the gap per frame while that exceeds 3, otherwise jumps to the target;
		// Max(0, ...) makes the step zero when the target is below current, so the bar never moves
		// backward.
		var stepFloat = (target - current) * 0.3f;
		var step = Mathf.Max(0, stepFloat > 3 ? stepFloat : target - current);

		this.current = Mathf.MoveTowards(this.current, this.target, step);

		this.slider.value = this.current / LevelProfile.main.thirdStarScore;

		// A large score jump can award several stars in one frame; each star fires only while the
		// stored count is below it.
		if (((SessionAssistant.main.stars < 1) && (progress >= ScoreAssistant.main.FirstStarPosition))) {
			SessionAssistant.main.stars = 1;
			onStarGet(StarType.First);
		}
		if (((SessionAssistant.main.stars < 2) && (progress >= ScoreAssistant.main.SecondStarPosition))) {
			SessionAssistant.main.stars = 2;
			onStarGet(StarType.Second);
		}
		if (((SessionAssistant.main.stars < 3) && (progress >= ScoreAssistant.main.ThirdStarPosition))) {
			SessionAssistant.main.stars = 3;
			onStarGet(StarType.Third);
		}
	}
}
