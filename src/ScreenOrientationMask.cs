/*
 * Shows its child objects only when the screen's aspect matches the chosen orientation, and
 * reports the result through ChangeOrientationEvent. It re-evaluates on enable and on each
 * UIAssistant screen resize. The resize subscription is made in Awake and removed in OnDestroy, so
 * it stays active while the component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScreenOrientationMask : MonoBehaviour {
	public enum ScreenOrientation {
		Portrait,
		Landscape
	}
	public ScreenOrientation screenOrientation;

	public ChangeOrientationUnityEvent ChangeOrientationEvent = new ChangeOrientationUnityEvent();

	#region Methods

	private void Awake() {
		UIAssistant.onScreenResize += UpdateContent;
	}

	private void OnEnable() {
		this.UpdateContent();
	}

	protected bool Visible {
		get {
			// A square screen counts as portrait.
			var isLandscape = Screen.width > Screen.height;

			return ((screenOrientation == ScreenOrientation.Portrait) && !isLandscape) || (screenOrientation == ScreenOrientation.Landscape && isLandscape);
		}
	}

	/// <summary>
	/// Subclasses override this to react to orientation in place of toggling children.
	/// </summary>
	protected virtual void UpdateContent() {
		var visible = Visible;

		foreach (Transform item in transform) {
			item.gameObject.SetActive(visible);
		}

		if (ChangeOrientationEvent != null) {
			ChangeOrientationEvent.Invoke(visible);
		}
	}

	private void OnDestroy() {
		UIAssistant.onScreenResize -= UpdateContent;
	}

	#endregion

	public class ChangeOrientationUnityEvent : UnityEvent<bool> { }
}
