using System;
using System.Collections.Generic;
using System.Linq;
using Social;
using UnityEngine;

/// <summary>
/// The game's side of the social network: the friends and their scores, the player's app requests,
/// gifts and help requests to friends, and shares.
/// </summary>
public class Online : MonoBehaviour
{
    public static Online main;

    SocialNetwork mNetwork;

    void Awake()
    {
        main = this;
        mNetwork = SocialNetwork.Load();
    }

    public FacebookMode mode
    {
        get { return IsOnline() ? FacebookMode.Online : FacebookMode.Offline; }
    }

    public bool IsOnline()
    {
        return mNetwork.connected;
    }

    public IEnumerable<FriendUser> friends
    {
        get
        {
            return mNetwork.friends.Select(x => new FriendUser { facebookID = x.id, name = x.name, scores = x.scores });
        }
    }

    /// <summary>
    /// The player and the friends.
    /// </summary>
    public IEnumerable<User> players
    {
        get { return new User[] { new UserProfile { facebookID = mNetwork.playerId, name = "You" } }.Concat(friends); }
    }

    public void GetAllAppRequests(Action<List<MailRequestData>> onReceived)
    {
        onReceived(mNetwork.requests.Select(x => new MailRequestData { RequestId = x.id, RequestType = x.type, UserFBID = x.from, GiftId = x.item }).ToList());
    }

    public void DeleteRequest(string id, Action onDone)
    {
        mNetwork.DeleteRequest(id);
        if (onDone != null)
        {
            onDone();
        }
    }

    public void TrySendGiftToFriend(string friendId, string itemId, Action<bool> onDone)
    {
        bool sent = mNetwork.Send(friendId, "Gift", itemId);
        if (onDone != null)
        {
            onDone(sent);
        }
    }

    /// <summary>
    /// Asks a friend (or, for a life, all friends) to send a gift.
    /// </summary>
    public void TryRequestFriendsHelp(string friendId, Action onDone, bool lifeToAll)
    {
        mNetwork.Send(lifeToAll ? null : friendId, "Wish", "life");
        if (onDone != null)
        {
            onDone();
        }
    }

    public bool Share(string text)
    {
        return mNetwork.Post(text);
    }
}
