/*
 * Shows its children only when its mode equals the current Online mode, checking again on enable
 * and whenever ItemCounter.refresh fires.
 */
using UnityEngine;

public class SignMode : MonoBehaviour {
	public FacebookMode mode;

	private void Awake() {
		ItemCounter.refresh += Refresh;
	}

	private void OnEnable() {
		Refresh();
	}

	private void OnDestroy() {
		ItemCounter.refresh -= Refresh;
	}

	private static bool initialized = false;

	public void Refresh() {
		var isSelf = mode == Online.main.mode;

		foreach(Transform t in transform) {
			t.gameObject.SetActive(isSelf);
		}
	}
}
