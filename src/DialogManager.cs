/*
 * Shows a list of localized speech clouds one at a time, each placed at an anchor picked by screen
 * orientation, and can remember in PlayerPrefs that a one-time list was shown. With AutoStart,
 * enabling the component starts the sequence through ShowNextDialog. ShowNextDialog moves
 * mCurrentDialogIndex forward and either starts a coroutine that asks DialogCloudAssistant for a
 * cloud or, past the last entry, raises OnFinishDialogs. When a cloud hides, DialogCloudWasHidden
 * uses mContinue to decide whether to move to the next entry or end the sequence and save
 * mFirstStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Events;
using MEC;

/// <summary>
/// Content for one cloud; only Message is filled here, so ImageSprite stays null.
/// </summary>
public class DialogCloudInfo
{
    public string          Message     = string.Empty;
    public GameObject      ImageSprite = null;
}

public class DialogManager: MonoBehaviour
{
    [System.Serializable]
    public class DialogInfo
    {
        public DialogObjectAttributes AnchorPortrait;
        public DialogObjectAttributes AnchorLandscape;
        public LocalizedField         Message;

        public DialogObjectAttributes  GetAttributes()
        {
            // A wider-than-tall screen uses the landscape anchor; a square screen gets the
            // portrait one.
            return Screen.width > Screen.height ? AnchorLandscape:AnchorPortrait;
        }
    }

    [Tooltip("Имя ключа для сохранения в профиль. Если пустой, то сохранять не будет. Должен быть уникальным")]
    public      string                  ProfileSaveKey;
    [Tooltip("Показывать только один раз за игру")]
    public      bool                    ShowOneTime         = false;
    [Tooltip("Автоматически запускается при появлении окна")]
    public      bool                    AutoStart           = false;
    [Tooltip("Автоматически включает следующий диалог из списка")]
    public      bool                    AutoContinue        = false;
    [Tooltip("Зацикленный показ списка диалогов")]
    public      bool                    Loop                = false;
    public      UnityEvent              OnStartDialogs;
    public      UnityEvent              OnFinishDialogs;
    [Tooltip("Вызывается, если диалоги не могут отработать. Например, если это одноразавые диалоги и уже были показаны")]
    public      UnityEvent              OnCancelDialogs;

    [Tooltip("Каждый элемент содержит информацию о точке привязки клауда, направлении и ключ локализации")]
    public      DialogInfo[]            DialogInfoList      = null;

    /// <summary>
    /// Stays true until a one-time list is finished; read from PlayerPrefs when a key is set and
    /// ShowOneTime is on.
    /// </summary>
    private     bool                    mFirstStart         = true;
    /// <summary>
    /// -1 means no cloud yet, so the first ShowNextDialog moves to entry 0.
    /// </summary>
    private     int                     mCurrentDialogIndex = 0;
    private     DialogCloud             mBaloon             = null;
    /// <summary>
    /// Decides whether hiding the current cloud moves on to the next entry; set from AutoContinue
    /// when a cloud starts and forced true by ShowDialog.
    /// </summary>
    private     bool                    mContinue           = false;

    void Awake()
    {
        LoadFromProfile();
        mCurrentDialogIndex = -1;
    }

    void Start()
    {
    }

    #region BaloonInterface
    void OnEnable()
    {
        // Without ShowOneTime the list runs on every enable; with it, only while mFirstStart is
        // still true.
        if (AutoStart && (ShowOneTime==false || mFirstStart))
        {
            OnStartDialogs.Invoke();
            // A list shown to its end starts again from its first dialog.
            if (mCurrentDialogIndex>=DialogInfoList.Length)
                mCurrentDialogIndex = -1;
            ShowNextDialog();
        }
        else
        {
            OnCancelDialogs.Invoke();
        }
    }
    
    private void SaveToProfile()
    {
        // Saving needs both a key and ShowOneTime; mFirstStart is stored as 1 or 0.
        if (string.IsNullOrEmpty(ProfileSaveKey)==false && ShowOneTime)
            PlayerPrefs.SetInt(ProfileSaveKey, Convert.ToInt32(mFirstStart));
    }

    private void LoadFromProfile()
    {
        if (string.IsNullOrEmpty(ProfileSaveKey)==false && ShowOneTime)
            mFirstStart = Convert.ToBoolean( PlayerPrefs.GetInt(ProfileSaveKey, 1) );
    }

    private void ShowNextDialog()
    {
        String pageName = UIAssistant.main.GetCurrentPage();
        if (pageName != "MainMenu")
            return;             // Диалоги нужно показывать, только когда открыто главное меню

        if (DialogInfoList.Length==0)
            return;

        // With three entries the index goes 0, 1, 2; at 3 Loop wraps it to 0, otherwise it equals
        // Length and the sequence finishes.
        mCurrentDialogIndex++;
        if (Loop && mCurrentDialogIndex>=DialogInfoList.Length)
            mCurrentDialogIndex = 0;

        if (mCurrentDialogIndex<DialogInfoList.Length)
        {
            ShowBaloon();
        }
        else if ( mCurrentDialogIndex==DialogInfoList.Length )
        {
            if (mFirstStart)
            {
                mFirstStart = false;
                SaveToProfile();
            }
            OnFinishDialogs.Invoke();
        }
    }

    void ShowBaloon()
    {
        Timing.RunCoroutine( ShowBaloonRoutine() );
    }
    
    IEnumerator<float> ShowBaloonRoutine(float delay=0f)
    {
        DialogInfo              textInfo = DialogInfoList[mCurrentDialogIndex];
        DialogObjectAttributes  dialogAttr = DialogInfoList[mCurrentDialogIndex].GetAttributes();
        // Unity's bool conversion is false for a missing or destroyed anchor, which ends the
        // routine before any cloud is shown.
        if (dialogAttr==false)
        {
            Debug.LogError("Отсутствует анхор со скриптом DialogObjectAttributes");
            yield break;
        }
        List<DialogCloudInfo>   infoList = new List<DialogCloudInfo>();
        DialogCloudInfo         words    = new DialogCloudInfo() { Message = textInfo.Message.GetText() };     // Можно прокинуть картинку
        infoList.Add(words);

        // Read when the cloud hides; ShowDialog may set it true while the cloud is still up.
        mContinue = AutoContinue;
        yield return Timing.WaitForSeconds(delay);
        mBaloon = DialogCloudAssistant.main.ShowDialog(dialogAttr.CloudDirection, infoList);
        // The handler unsubscribes itself, so each cloud triggers at most one continuation.
        mBaloon.OnFinishEvent +=DialogCloudWasHidden;
        mBaloon.transform.position = dialogAttr.transform.position;
    }

    protected void DialogCloudWasHidden(DialogCloud dialog)
    {
        dialog.OnFinishEvent -=DialogCloudWasHidden;
        mBaloon = null;
        if (mContinue) // Автовыключение отключено
            ShowNextDialog();
        else
        {
            if (mFirstStart)
            {
                mFirstStart = false;
                SaveToProfile();
            }
            OnFinishDialogs.Invoke();
        }
    }

    /// <summary>
    /// While a cloud is up this only marks continuation, so the next entry follows once that cloud
    /// hides; otherwise it advances at once.
    /// </summary>
    public void ShowDialog()
    {
        if (mBaloon!=null)
            mContinue = true;    // Автовыключение заблокировано
        else
            ShowNextDialog();
    }
    #endregion

	public void Test()
	{
		Debug.Log("TestButton Pressed");
	}
}
