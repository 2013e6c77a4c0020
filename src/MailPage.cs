using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The mail page: fetches the player's requests on opening and lists them; a gift is accepted into
/// the inventory, a wish answered with the item, and either request then deleted.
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
            ProfileAssistant.main.local_profile[request.GiftId] += 1;
            ProfileAssistant.main.SaveUserInventory();
            ItemCounter.RefreshAll();
        }
        else
        {
            MailController.main.AskSendGiftForFriend(request.UserFBID, request.GiftId);
        }
        MailController.main.DeleteRequest(request.RequestId);
        Destroy(row);
    }
}
