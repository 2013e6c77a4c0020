/*
 * Fetches mail requests through Online.main, filters them and reports how many there are in total,
 * as gifts and as wishes. GetAllRequests allows one fetch at a time. Its callback MailsReceived
 * clears the busy flag, stores the filtered list, raises MailsReceivedEvent and then the three
 * count events. The gift and help methods first run a coroutine that asks for confirmation through
 * Question.main. The dialog methods show a localized cloud and turn global interaction off until
 * that cloud finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class MailController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to awake is the one used.
	/// </summary>
	public static MailController main;
	public delegate void FinishDelegate();
	public event FinishDelegate MailsReceivedEvent;
	/// <summary>
	/// The filtered requests. SetFilteredRequests rebuilds this list and DeleteRequest removes from
	/// it.
	/// </summary>
	private readonly List<MailRequestData> mRequests = new List<MailRequestData>();

	[Serializable]
	public class MailCountEvent : UnityEngine.Events.UnityEvent<int>
	{
	}

	public MailCountEvent AllMailsEvent;
	public MailCountEvent GiftMailsEvent;
	public MailCountEvent WishMailsEvent;

	/// <summary>
	/// True from the start of a fetch until MailsReceived runs. If the callback never comes, later
	/// GetAllRequests calls are ignored.
	/// </summary>
	private bool mInProgress;

	void Awake()
	{
		main = this;
	}

	public void GetAllRequests()
	{
		if (mInProgress == false)
		{
			mInProgress = true;
			Online.main.GetAllAppRequests(MailsReceived);
		}
	}

	public void MailsReceived(List<MailRequestData> mailRequests)
	{
		mInProgress = false;

		SetFilteredRequests(mailRequests);

		if (MailsReceivedEvent != null)
		{
			MailsReceivedEvent();
		}

		SendNotifications();
	}

	private void SendNotifications()
	{
		AllMailsEvent.Invoke(mRequests.Count);
		GiftMailsEvent.Invoke(GetGiftRequests().Count);
		WishMailsEvent.Invoke(GetWishRequests().Count);
	}


	/// <summary>
	/// Asks the server to delete every stored request but leaves mRequests and the count events
	/// unchanged.
	/// </summary>
	private void DeleteAllRequest()
	{
		foreach (var req in mRequests)
		{
			Online.main.DeleteRequest(req.RequestId, null);
		}
	}

    /// <summary>
    /// Удалить запрос
    /// </summary>
    /// <param name="requestId"></param>
    public void DeleteRequest(string requestId)
    {
        // Server deletion is requested even when the id is not in the local list. The local
        // removal and a fresh round of counts follow.
        Online.main.DeleteRequest(requestId, null);
        MailRequestData req = mRequests.Find(x => x.RequestId == requestId);
	    if (req != null) mRequests.Remove(req);
	    SendNotifications();
    }

	public List<MailRequestData> GetGiftRequests()
	{
		// Exact match on "Gift" or "Wish". Requests of any other type are counted only by
		// AllMailsEvent.
		return mRequests.FindAll(x => x.RequestType == "Gift");
	}

	public List<MailRequestData> GetWishRequests()
	{
		return mRequests.FindAll(x => x.RequestType == "Wish");
	}

	/// <summary>
	/// Устанавливает фильтрованный список запросов. При этом удаляем запросы с неправильным форматом входных данных,
	/// а также несколько запросов от одного и того же человека
	/// </summary>
	/// <param name="requests">входной список запросов</param>
	public void SetFilteredRequests(List<MailRequestData> requests)
	{
        //удалить запросы с неправильным форматом входных данных
	    List<MailRequestData> deleteRequests = new List<MailRequestData>();
	    // Invalid entries are removed from the caller's list itself and deleted on the server. A
	    // request without a type is dropped before its sender is checked.
	    foreach (var req in requests)
	    {
	        if (string.IsNullOrEmpty(req.RequestType))
	        {
	            deleteRequests.Add(req);
                DebugHelper.LogFormat(DebugName.Facebook, "Неверный запрос {0}. Не указан 'actio_type', удаляем", req.RequestId);
                Online.main.DeleteRequest(req.RequestId, null);
	        } else if (string.IsNullOrEmpty(req.UserFBID))
	        {
	            deleteRequests.Add(req);
                DebugHelper.LogFormat(DebugName.Facebook, "Неверный запрос {0}. Не указан 'from', удаляем", req.RequestId);
                Online.main.DeleteRequest(req.RequestId, null);
	        }
	    }
        // Removal happens after the loop because removing inside the foreach would throw
        // InvalidOperationException.
        deleteRequests.ForEach(x => requests.Remove(x));
        

        //удалить запросы от одного и того же человека
		mRequests.Clear();
		foreach (var req in requests)
		{
		    // The duplicate key is sender, type and GiftId, and the earliest request in input
		    // order is kept. For example, two Gift requests from one user with the same GiftId
		    // keep only the first, while a Wish from that user is kept alongside it.
		    var existing = mRequests.Find(x => x.UserFBID == req.UserFBID && x.RequestType == req.RequestType && x.GiftId == req.GiftId);
		    if (existing != null)
		    {
                DebugHelper.LogFormat(DebugName.Facebook, "Подобный запрос {0} уже есть, удаляем", req.RequestId);
                Online.main.DeleteRequest(req.RequestId, null);
		        continue;
		    }
		    mRequests.Add(req);
		} 
	}

	/// <summary>
	/// Спросить друга, пожалуйста, пришлите мне подарок
	/// </summary>
	/// <param name="UserFBID"></param>
	public void AskFriendForGift(string UserFBID)
	{
		StartCoroutine(AskFriendForGiftRoutine(UserFBID));
	}

	System.Collections.IEnumerator AskFriendForGiftRoutine(string UserFBID)
	{
		string questionText = LocalizationAssistant.main["question_askFriendForGift"];
		Question.main.Ask(questionText, new string[]{LocalizationAssistant.main["ok"], LocalizationAssistant.main["cancel"]});
		// Yields once per frame while the question is still open.
		while (Question.main.Wait())
		{
			yield return 0;
		}
		int result = Question.main.GetResult();

		// Result 0 is the first button, "ok"; any other result ends the routine without sending.
		if (result != 0)
		{
			//"Нет"
			yield break;
		}

		Online.main.TryRequestFriendsHelp(UserFBID, null, false);
	}

	public void RequestLifeFromSomeFriend(Transform anchor)
	{
	    if (Online.main.IsOnline())
	    {
            Online.main.TryRequestFriendsHelp(null, null, true);
	    }
	    else
	    {
	        DialoguePleaseConnectToFacebook(anchor);
	    }

	}

	public void AskSendGiftForFriend(string UserFBID, string itemId)
	{
		StartCoroutine(AskSendGiftForFriendRoutine(UserFBID, itemId));
	}

	System.Collections.IEnumerator AskSendGiftForFriendRoutine(string UserFBID, string itemId)
	{
		String questionText = LocalizationAssistant.main["question_sendGiftForFriend"];
		Question.main.Ask(questionText, new string[]{LocalizationAssistant.main["ok"], LocalizationAssistant.main["cancel"]});
		while (Question.main.Wait())
		{
			yield return 0;
		}
		int result = Question.main.GetResult();

		if (result != 0)
		{
			//"Нет"
			yield break;
		}

		Online.main.TrySendGiftToFriend(UserFBID, itemId, null);
	}

	public void ShowTryLaterDueToMaxLife(Transform anchor)
	{
        ShowDialogue(anchor, "DialogCloud_LifeMaxLimit");
	}

	public void ShowTryLaterDueToLimitOnGift(Transform anchor)
	{
        ShowDialogue(anchor, "online_giftLimitation");
	}

	public void DialoguePleaseConnectToFacebook(Transform anchor)
	{
        ShowDialogue(anchor, "DialogCloud_ConnectToFB"); 
	}

    public void ShowDialogue(Transform anchor, string messageLocalizKey)
    {
        // Interaction stays off until DialogCloudWasHidden turns it back on through OnFinishEvent.
        ZXInteraction.SetGlobalInteraction(false, false);
        List<DialogCloudInfo> dialogues = new List<DialogCloudInfo>();
        DialogCloudInfo dialogCloudInfo = new DialogCloudInfo() { Message = LocalizationAssistant.main[messageLocalizKey] };
        dialogues.Add(dialogCloudInfo);
        DialogCloud dialogCloud = DialogCloudAssistant.main.GetDialog(DefineDirectionAndOffset(anchor), dialogues);
        dialogCloud.OnFinishEvent += DialogCloudWasHidden;
        dialogCloud.ShowDialog();
        // When there is no anchor, the cloud is placed at this controller's position. Unity's bool
        // test also treats a destroyed anchor as absent.
        dialogCloud.transform.position = anchor ? anchor.position : transform.position;
    }

    protected void DialogCloudWasHidden(DialogCloud dialog)
    {
        ZXInteraction.SetGlobalInteraction(true, false);
        // Removing the handler pairs each subscription made in ShowDialogue with exactly one
        // removal.
        dialog.OnFinishEvent -= DialogCloudWasHidden;
    }

    private DialogCloudDirection DefineDirectionAndOffset(Transform anchor)
    {
        // With a null camera, WorldToScreenPoint takes the position's x and y as screen
        // coordinates.
        var centerPos = RectTransformUtility.WorldToScreenPoint(null, anchor ? anchor.position : transform.position);

        var halfHeigth = Screen.height * 0.5f;
        var halfWidth = Screen.width * 0.5f;
        var isLandscape = Screen.width > Screen.height;
        // определить положение
        if (centerPos.y > halfHeigth)
        {
            if (centerPos.x > halfWidth)
            {
                return DialogCloudDirection.SmallLeftDown;
            }
            return DialogCloudDirection.SmallRightDown;
        }
        if (centerPos.x > halfWidth)
        {
            return DialogCloudDirection.SmallLeft;
        }
        return DialogCloudDirection.SmallRight;
    }
}
