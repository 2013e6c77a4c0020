/*
 * Drives the main menu character's speech balloon. Each enable picks a greeting or the next appear
 * message, animates the Play button, and after one second shows a dialog cloud if MainMenu is
 * still the current page. The finish handler clears the in-progress flag and, after the first
 * greeting, chains the second first message. Character clicks cycle through the click messages.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;
using System.Linq;

[System.Serializable]
public class LocalizedField
{
	public string Key;
	public bool Enabled;
	public bool Hidden;

	public string GetText()
	{
		// A disabled field yields an empty string instead of a localization lookup.
		return Enabled ? LocalizationAssistant.main[Key] : string.Empty;
	}
}

public class MainMenuMagica : MonoBehaviour
{
	#region NEW PLATFORM MAIN MENU CODE
	public LocalizedField[] firstMessages;

	public LocalizedField[] OnApearMessagesKeys;
	int lastOnApearMessageInd = 0;

	public LocalizedField[] OnClickMessagesKeys;
	int lastOnClickMessageInd = 0;

	/// <summary>
	/// When true, the next enable greets with firstMessages[0] and resets this flag.
	/// </summary>
	[HideInInspector] public static bool FirstStart = false;

	DialogCloud baloon;
	string baloonText;
	/// <summary>
	/// Set at the start of ShowBaloon and cleared by the finish handler. It keeps enables and
	/// clicks from starting an overlapping balloon.
	/// </summary>
	bool showingBaloonInProgress;

	ButtonShow PlayButton
	{
		get
		{
			Transform playBtn = transform.FindDeepChild("Play", false);
			ButtonShow buttonShow = playBtn.GetComponent<ButtonShow>();

			return buttonShow;
		}
	}

	void Start ()
	{

	}

	void OnEnable()
	{
		Transform playBtn = transform.FindDeepChild("Play", false);
		ButtonShow buttonShow = playBtn.GetComponent<ButtonShow>();



		//проигрывается анимация баблона ИЛИ дострочное закрытие текущего баблона
		if(!showingBaloonInProgress)
		{
			//приветствие при входе в меню
			if(FirstStart)
			{
				baloonText = firstMessages[0].GetText();
				FirstStart = false;
				buttonShow.PlayShow();
			}
			else
			{
				baloonText = OnApearMessagesKeys[lastOnApearMessageInd].GetText();

				//увеличиваем индекс OnApearMessagesKeys на 1
				lastOnApearMessageInd = (lastOnApearMessageInd + 1 >= OnApearMessagesKeys.Count()) ? 0 : lastOnApearMessageInd + 1;



				buttonShow.SetActiveAnim();
			}
		}else{
			// A balloon still in progress is hidden early, and a new one is shown with the
			// unchanged baloonText.
			baloon.Hide();
			buttonShow.SetActiveAnim();
		}


		Timing.RunCoroutine(ShowBaloon(1).CancelWith(gameObject));
	}

	private IEnumerator<float> ShowBaloon(float delay = 0f)
	{
		showingBaloonInProgress = true;

		var infoList = new List<DialogCloudInfo>();
		DialogCloudInfo words = new DialogCloudInfo
		{
			Message = baloonText,
			ImageSprite = null
		};

		infoList.Add(words);



		baloon = DialogCloudAssistant.main.GetDialog(
			DefineDirectionAndOffset(),
			infoList);

		baloon.OnFinishEvent += new DialogCloud.FinishDelegate(DialogCloudWasHidden);

		yield return Timing.WaitForSeconds(delay);



		// The dialog is built before the wait but shown only if MainMenu is still the current page
		// afterwards.
		if(UIAssistant.main.GetCurrentPage() == "MainMenu")
		{
			baloon.ShowDialog();

			SetDialogPosition(baloon);
		}

	}

	void SetDialogPosition(DialogCloud dialog)
	{
		Transform anchorTrans = transform.FindDeepChild("Anchor", false);

		dialog.transform.position = anchorTrans ?
			anchorTrans.position :
				transform.position;
	}

	protected void DialogCloudWasHidden(DialogCloud dialog)
	{
		dialog.OnFinishEvent -= new DialogCloud.FinishDelegate(DialogCloudWasHidden);
		this.showingBaloonInProgress = false;

		// Matching the text detects that the greeting just ended. The follow-up shows at once
		// because ShowBaloon defaults to no delay.
		if(baloonText == firstMessages[0].GetText())
		{
			baloonText = firstMessages[1].GetText();
			Timing.RunCoroutine(ShowBaloon());
		}
	}

	public void HideMainMenuBaloon()
	{
		if(showingBaloonInProgress && baloon != null)
		{
			baloon.Hide();
		}
	}

	public void CharacterOnClick()
	{
		if(!showingBaloonInProgress)
		{
			baloonText = OnClickMessagesKeys[lastOnClickMessageInd].GetText();
			Timing.RunCoroutine(ShowBaloon());

			// Advances to the next click message and wraps to 0 the same way as the appear
			// messages.
			lastOnClickMessageInd = (lastOnClickMessageInd + 1 >= OnClickMessagesKeys.Length) ? 0 : lastOnClickMessageInd + 1;
		}
	}

	DialogCloudDirection DefineDirectionAndOffset()
	{
		// Landscape screens get a wide right balloon and portrait screens an upward balloon with a
		// right tail. A square screen counts as portrait.
		bool isLandscapeScreen = Screen.width > Screen.height;

		if(isLandscapeScreen)
		{
			return DialogCloudDirection.VeryBigRight;
		}

		return DialogCloudDirection.VeryBigUpWithRightTail;
	}

	public void ShowButton()
	{
		PlayButton.PlayShow();
	}

	public void ShowButtonImmediately()
	{
		PlayButton.SetActiveAnim();
	}

	public void HideButtonImmediately()
	{
		PlayButton.HideImmediately();
	}
	#endregion
}
