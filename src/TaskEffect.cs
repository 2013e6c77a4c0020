/*
 * Plays a timed effect at a map position: an MEC coroutine fetches an effect item, runs its show
 * clip, waits the duration, runs its hide clip and then destroys it.
 */
using MEC;
using UnityEngine;
using System.Collections.Generic;

public class TaskEffect : MonoBehaviour {

	public void MovingFinished() {
		gameObject.SetActive(false);
	}

	public static void ShowMapEffect(Vector3 pos, float duration) {
		Timing.RunCoroutine(ShowAndHideRoutine(pos, duration));
	}

	static IEnumerator<float> ShowAndHideRoutine(Vector3 pos, float duration)
	{
		TaskEffect effect = ContentAssistant.main.GetItem<TaskEffect>("EffectForMap");
		effect.gameObject.SetActive(true);
		effect.transform.position = pos;
		Animation animation = effect.GetComponent<Animation>();
		animation.Play("TaskEffectShow");

		yield return Timing.WaitForSeconds(duration);

		animation.Play("TaskEffectHide");

		// Checks every frame, so the object is destroyed only after the hide clip ends.
		while (animation.isPlaying)
			yield return 0f;

		Destroy(effect.gameObject);
	}
}
