/*
 * Shows the icon for the currently selected booster name by finding that name in the names array
 * and using the sprite at the same index.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SelectedBoosterIcon : MonoBehaviour {
	private Image image;

	public Sprite[] icons;

	public string[] names;

	private void Awake() {
		image = GetComponent<Image>();
	}

	private void OnEnable() {
		Refresh();
	}

	public void Refresh() {
		string name = JalvitoLabel.words["BoosterSelectedName"]();
		Debug.Log("Refresh " + name);
		// If no name matches, the sprite is left unchanged; icons needs an entry at every matched
		// index.
		for (int i = 0; i < names.Length; i++) {
			if (name == names[i]) {
				image.sprite = icons[i];
				break;
			}
		}
	}
}
