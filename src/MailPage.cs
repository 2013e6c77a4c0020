using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The mail page: fetches the player's requests on opening and lists them; a gift is accepted into
/// the inventory (a life only below full lives) and deleted, a wish deleted once its item is sent.
/// </summary>
public class MailPage : MonoBehaviour
{
    public Transform list;
    public Button rowPrefab;

    void OnEnable()
    {
        MailController.main.MailsReceivedEvent += Rebuild;
        MailController.main.GetAllRequests();
    }

    void OnDisable()
    {
        MailController.main.MailsReceivedEvent -= Rebuild;
    }

    void Rebuild()
    {
        foreach (Transform row in list)
        {
            Destroy(row.gameObject);
        }
        foreach (var request in MailController.main.GetGiftRequests().Concat(MailController.main.GetWishRequests()))
        {
            var row = Instantiate(rowPrefab, list);
            row.name = request.RequestId;
            row.GetComponentInChildren<TextMeshProUGUI>().text = request.RequestType + " " + request.GiftId + " " + request.UserFBID;
            var answered = request;
            row.onClick.AddListener(() => Answer(answered, row.gameObject));
        }
    }

    void Answer(MailRequestData request, GameObject row)
    {
        if (request.RequestType == "Gift")
        {
            // At full lives a life waits in the mail.
            if (request.GiftId == "life" && ProfileAssistant.main.local_profile["life"] >= ProfileAssistant.main.local_profile.LifeLimit)
            {
                MailController.main.ShowTryLaterDueToMaxLife(row.transform);
                return;
            }
            ProfileAssistant.main.local_profile[request.GiftId] += 1;
            ProfileAssistant.main.SaveUserInventory();
            ItemCounter.RefreshAll();
            Delete(request, row);
        }
        else
        {
            MailController.main.AskSendGiftForFriend(request.UserFBID, request.GiftId);
            StartCoroutine(DeleteOnceSent(request, row));
        }
    }

    // A wish stays unless its question is answered with the first button, the one that sends the gift.
    IEnumerator DeleteOnceSent(MailRequestData request, GameObject row)
    {
        while (Question.main.Wait())
        {
            yield return null;
        }
        if (Question.main.GetResult() == 0)
        {
            Delete(request, row);
        }
    }

    void Delete(MailRequestData request, GameObject row)
    {
        MailController.main.DeleteRequest(request.RequestId);
        Destroy(row);
    }
}
