/*
 * Moves every listed object to this object's position when the orientation matches, in place of
 * toggling children.
 */
using UnityEngine;

public class ScreenOrientationPositioner : ScreenOrientationMask {
	public Transform[] Objects;
	protected override void UpdateContent() {
		if (Visible) {
			foreach (Transform item in Objects) {
				item.position = transform.position;
			}

		}
	}
}
