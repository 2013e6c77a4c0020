/*
 * Fills one leaderboard row from a user and a zero-based place, marks it as winner or loser, and
 * lets the player send a life to a real Facebook friend. The send goes through Online.main and a
 * callback, and a status field shared by OnEnable, SendLifeToFriend and LifeWasSendToFriend lets
 * only one send start at a time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardItem : MonoBehaviour
{
    public TextMeshProUGUI placeLabel;
    public TextMeshProUGUI nameLabel;
    public TextMeshProUGUI scoreLabel;
    public GameObject greenBg;
    public GameObject arrowUp;
    public GameObject redBg;
    public GameObject arrowDown;
    public GameObject shining;
    public UserAvatarUI avatar;
    public Button sendLifeButton;

    private Transform ArrowLife;
    private readonly string GiftId = "life";
    public bool IsFBFriend { get; private set; }
    public int Place { get; private set; }

    bool friendAlreadyGifted;

    private void OnEnable()
    {
        status = GiftTransmitStatus.No;
    }

    public void Set(User user, int place)
    {
        // The incoming place is zero-based, while the label and Place are one-based: place 0 shows
        // "1".
        Place = place + 1;
        placeLabel.text = (place + 1).ToString();
        avatar.currentUser = user is UserProfile;
        avatar.facebookUserID = user.facebookID;
        avatar.Refresh();
        nameLabel.text = user.name;
        scoreLabel.text = user.GetScore(LevelProfile.main.level).ToString();

        var friend = user as FriendUser;
        // Users flagged as fake count as non-friends, so their rows hide the send button.
        IsFBFriend = friend != null && !friend.fake;

        if (sendLifeButton)
        {
            sendLifeButton.gameObject.SetActive(IsFBFriend);
            if (IsFBFriend)
            {
                var canSendLife = false;
                var icons = sendLifeButton.transform.FindDeepChild("Icons");
                if (icons)
                {
                    if (GiftAssistant.main.CanTransmitGift(GiftId))
                    {
                        canSendLife = true;
                    }
                    // The arrow shows only while the gift limit still allows a transmit, and
                    // SendLifeToFriend hides it again through this cached ArrowLife.
                    ArrowLife = sendLifeButton.transform.FindDeepChild("Arrow");
                    ArrowLife.gameObject.SetActive(canSendLife);
                }
            }
        }
    }

    public string GetId()
    {
        return avatar.facebookUserID;
    }

    public void SetWinnerOrLoserMark(bool winner, bool firstPlace = false)
    {
        if (greenBg == null)
        {
            DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoardItem: greenBg == null");

        }

        greenBg.SetActive(winner);
        arrowUp.SetActive(winner);
        // Shining needs both flags: a first-place loser gets none.
        if (firstPlace && winner)
        {
            shining.SetActive(true);
        }
        else
        {
            shining.SetActive(false);
        }
        redBg.SetActive(!winner);
        arrowDown.SetActive(!winner);
    }

    /// <summary>
    /// No allows a send, Processing blocks further taps until the callback returns, and Transmitted
    /// blocks them until OnEnable resets to No.
    /// </summary>
    GiftTransmitStatus status = GiftTransmitStatus.No;
    public void SendLifeToFriend()
    {
        if (status == GiftTransmitStatus.No)
        {
            if (GiftAssistant.main.CanTransmitGift(GiftId))
            {
                DebugHelper.LogFormat(DebugName.Facebook, "Send life to FB friend '{0}'", avatar.facebookUserID);
                var anim = sendLifeButton.GetComponent<Animation>();
                if (anim)
                {
                    anim.Play();
                }
                ArrowLife.gameObject.SetActive(false);
                Online.main.TrySendGiftToFriend(avatar.facebookUserID, GiftId, LifeWasSendToFriend);
                status = GiftTransmitStatus.Processing;
            }
            else
            {
                // When the gift limit is reached, nothing is sent and status stays No.
                MailController.main.ShowTryLaterDueToLimitOnGift(transform);
            }
        }
    }

    private void LifeWasSendToFriend(bool success)
    {
        if (success)
        {
            var userID = GetId();
            // Transmitted keeps this row from sending again; the transmit counter feeds the limit
            // checked by CanTransmitGift.
            status = GiftTransmitStatus.Transmitted;
            MailController.main.AskFriendForGift(userID);
            GiftAssistant.main.IncrementTransmittedGift(GiftId);
        }
        else
        {
            // A failed send returns to No so the player can tap again.
            status = GiftTransmitStatus.No;
        }
    }
}
