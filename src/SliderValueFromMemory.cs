/*
 * Loads the slider's value from PlayerPrefs under key each time it is enabled; a missing key
 * yields 0.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderValueFromMemory : MonoBehaviour {
	private Slider slider;

	public string key = string.Empty;

	private void Awake() {
		slider = GetComponent<Slider>();
	}

	private void OnEnable() {
		slider.value = PlayerPrefs.GetFloat(key);
	}
}
