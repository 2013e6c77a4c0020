/*
 * Places a star notch along the parent rect at the fraction of its width where that star's
 * position falls, using the same scaling by ScoreBarExtention as the bar. It repositions on enable
 * and on each UIAssistant screen resize, subscribing only while enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class ScoreBarNotch : MonoBehaviour {
	private RectTransform rect;

	public StarType star;

	private void Awake() {
		rect = GetComponent<RectTransform>();
	}


	private void OnDisable() {
		UIAssistant.onScreenResize -= Reposition;
	}


	private void OnEnable() {
		UIAssistant.onScreenResize += Reposition;

		Reposition();
	}

	private void Reposition() {
		if (LevelProfile.main == null) {
			return;
		}


			if (this.gameObject.activeInHierarchy) {
				StartCoroutine(RepositionRoutine());
			}
		
	}

	private IEnumerator RepositionRoutine() {
		// Waits until the end of the frame so the parent rect's width reflects the current layout.
		yield return new WaitForEndOfFrame();

		var pos = 0f;
		var max = LevelProfile.main.thirdStarScore;

		switch (star) {
			case StarType.First:

				pos = LevelProfile.main.thirdStarScore * ScoreAssistant.main.FirstStarPosition;
				break;
			case StarType.Second:
				pos = LevelProfile.main.thirdStarScore * ScoreAssistant.main.SecondStarPosition;
				break;
			case StarType.Third:
				pos = LevelProfile.main.thirdStarScore * ScoreAssistant.main.ThirdStarPosition;
				break;
		}

		// Example: position 0.5 with ScoreBarExtention 1.25 gives 0.4 of the width, since
		// thirdStarScore cancels out.
		pos /= (max * ScoreAssistant.main.ScoreBarExtention);

		var anchoredPosition = rect.anchoredPosition;
		anchoredPosition.x = pos * ((RectTransform)rect.parent).rect.width;

		rect.anchoredPosition = anchoredPosition;
	}
}
