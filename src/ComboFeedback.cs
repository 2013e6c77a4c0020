/*
 * Counts the matches that follow each swap and, once more than three land after one swap, shows a
 * random localized feedback text with animation and sound at the field's screen position. OnEnable
 * starts PlayRoutine, which resets the match baseline at every swap; CheckComboMultiplier reads
 * the same baseline to turn the matches since then into a score multiplier, so both rely on
 * PlayRoutine keeping mLastMatchCount current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Berry.Utils;

public class ComboFeedback : MonoBehaviour
{
	[System.Serializable]
	public class Feedback
	{
		public string stringId = string.Empty;
		public string text = string.Empty;
		public string audioClipName = string.Empty;
		public Color vertexColor;
		public Color gradientColor1;
		public Color gradientColor2;
	}

	TextMeshProUGUI mText;
	Animation mAnim;
	int mLastSwap;
	int mLastMatchCount;
	int mComboStep;
	bool mListening;

	public int ComboStep
	{
		get
		{
			// Steps below 3 collapse to 1, so a step of 2 reports 1 while 3 reports 3.
			return mComboStep >= 3 ? mComboStep : 1;
		}
	}

	void Awake()
	{
		mAnim = GetComponent<Animation>();
		mText = transform.GetComponentInChildren<TextMeshProUGUI>(true);
	}

	void OnEnable()
	{
		mLastSwap = SessionAssistant.main.swapEvent;
		mLastMatchCount = SessionAssistant.main.matchCount;
		mText.gameObject.SetActive(false);

		StartCoroutine(PlayRoutine());
	}

	public void HideComboFeedback()
	{
		if(mText)
		{
			mText.gameObject.SetActive(false);
		}
	}

	public int CheckComboMultiplier()
	{
		// The first call after a new swap only records that swap and returns 1; later calls use
		// matches since the baseline, e.g. 10 matches against a baseline of 5 gives step 5 and
		// multiplier 4.
		if (mLastSwap < SessionAssistant.main.swapEvent)
		{
			mLastSwap = SessionAssistant.main.swapEvent;
			return 1;
		}

		mComboStep = SessionAssistant.main.matchCount - mLastMatchCount;
		return Mathf.Max(mComboStep - 1, 1);
	}

	IEnumerator PlayRoutine()
	{
		int last_swap = SessionAssistant.main.swapEvent;
		mLastMatchCount = SessionAssistant.main.matchCount;

		while (true)
		{	
			// The first pass sees 0; later passes count the matches made since the last swap,
			// including those made during the wait below.
			int times = SessionAssistant.main.matchCount - mLastMatchCount;
			if (times > 3)
			{
				//Play Separate Feedback
				StartCoroutine(TextPlayRoutine());
			}

			while (SessionAssistant.main.swapEvent <= last_swap)
			{
				yield return 0;
			}
			// The baseline moves to the moment of the swap, so only matches that follow the swap
			// are counted.
			mLastMatchCount = SessionAssistant.main.matchCount;
			last_swap = SessionAssistant.main.swapEvent;
			yield return 0;

			yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 0.5f));
		}
	}

	IEnumerator TextPlayRoutine()
	{
		if (SessionAssistant.main.reachedTheTarget)
			yield break;

		// Places the text at the screen point of Slot.folder as seen by the field camera.
		transform.position = SessionAssistant.main.FieldCamera.WorldToScreenPoint(Slot.folder.position);

		var feedback = Utils.GetRandom(ProjectParameters.main.feedbacks);
		mText.gameObject.SetActive(true);
		mText.text = LocalizationAssistant.main[feedback.text];
		mText.color = feedback.vertexColor;
		mText.colorGradient = new VertexGradient(feedback.gradientColor1, feedback.gradientColor1, feedback.gradientColor2, feedback.gradientColor2);
		mAnim.Play();
		AudioAssistant.Shot(LocalizationAssistant.main[feedback.audioClipName]);
		// Stops waiting once reachedTheTarget is set, hiding the text before its animation
		// finishes.
		while (mAnim.isPlaying && !SessionAssistant.main.reachedTheTarget)
		{
			yield return 0;
		}
		mText.gameObject.SetActive(false);
	}

	IEnumerator PlayRoutineOld()
	{
		mListening = true;
		mText.gameObject.SetActive(false);

		while (true)
		{
			if (Chip.busyList.Count == 0 && SessionAssistant.main.swapEvent <= mLastSwap)
			{
				yield return StartCoroutine(Utils.WaitFor(SessionAssistant.main.CanIWait, 1.5f));
			}

			if (Chip.busyList.Count == 0 || SessionAssistant.main.swapEvent > mLastSwap)
			{
				if (mComboStep >= 4)
				{
					var feedback = Utils.GetRandom(ProjectParameters.main.feedbacks);
					mText.gameObject.SetActive(true);
					mText.text = LocalizationAssistant.main[feedback.text];
					mAnim.Play();
					AudioAssistant.Shot(LocalizationAssistant.main[feedback.audioClipName]);
					while (mAnim.isPlaying)
					{
						yield return 0;
					}
					mText.gameObject.SetActive(false);
				}
				break;
			}
			yield return 0;
		}

		mLastMatchCount = SessionAssistant.main.matchCount;
		mLastSwap = SessionAssistant.main.swapEvent;

		mListening = false;
	}
}
