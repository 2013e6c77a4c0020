/*
 * Shows a character's speech bubble and emotion visuals: Say and HideBubble share the bubble's
 * Animation, so showing waits out any running hide animation, and Show picks one emotion object by
 * name.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class Character : MonoBehaviour {

	public GameObject speech;
	public GameObject[] emotions;

	TextMeshProUGUI textUI;

	void Awake() {
		// Passing true finds the text even while the bubble is inactive, before it is disabled
		// below.
		textUI=speech.GetComponentInChildren<TextMeshProUGUI>(true);
		speech.SetActive(false);
	}

	public void Say(string text) {
		StartCoroutine(SayRoutine(text));
	}

	IEnumerator SayRoutine(string text) {
		Animation animation=speech.GetComponent<Animation>();

		// Waits so new text never appears on a bubble that is still fading out.
		while(animation.IsPlaying("SpeechBubbleHide")) {
			yield return 0;
		}

		textUI.text=text;

		if(speech.activeSelf==false) {
			speech.SetActive(true);
			animation.Play("SpeechBubbleShow");
		}

	}

	public void HideBubble() {
		// Coroutines cannot start on an inactive object, so the bubble is switched off at once
		// instead.
		if(gameObject.activeInHierarchy) {
			StartCoroutine(HidingBubbleRoutine());
		}else {
			speech.SetActive(false);
		}
	}

	IEnumerator HidingBubbleRoutine() {

		if(speech.activeSelf==true) {
			Animation animation=speech.GetComponent<Animation>();
			animation.Play("SpeechBubbleHide");
			while(animation.isPlaying) {
				yield return 0;
			}
			speech.SetActive(false);
		}

	}

	public void Hide() {
		foreach(GameObject g in emotions) {
			g.gameObject.SetActive(false);
		}
	}

	public void Show(string emotion_name) {
		foreach(GameObject g in emotions) {
			// Only an object whose name matches exactly stays active, and an unknown name hides
			// them all.
			g.gameObject.SetActive(g.name==emotion_name);
		}
	}
}
