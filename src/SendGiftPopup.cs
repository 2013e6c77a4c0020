/*
 * Popup that lists the user's friends as toggleable cells each time it is enabled and sends the
 * item in itemInfo to every selected friend. OnEnable rebuilds the cells under the "Area" child
 * and records them in mUserCells. Send reads the selection from that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SendGiftPopup : MonoBehaviour
{
    private readonly List<ToggledUserCell> mUserCells = new List<ToggledUserCell>();

    public ToggledUserCell UserCellPrefab;

    public InventoryItemInfo itemInfo;

    void OnEnable()
    {
        mUserCells.Clear();

        var friends = ProfileAssistant.main.GetUserFriends();

        var friendListContainer = transform.FindDeepChild("Area", false);
        // If "Area" is not found, mUserCells stays empty and Send sends nothing.
        if (friendListContainer)
        {
            foreach (Transform child in friendListContainer)
            {
                // Destroy is deferred to the end of the frame, so old children still exist briefly
                // alongside the new cells.
                Destroy(child.gameObject);
            }

            foreach (FriendUser friend in friends)
            {
                var cell = Instantiate(UserCellPrefab, friendListContainer);
                cell.transform.localScale = Vector3.one;
                cell.Init(friend);
                mUserCells.Add(cell);
            }
        }
    }

    public void Send()
    {
        // Ignored while a UI animation is running.
        if (CPanel.uiAnimation > 0) return;
        List<ToggledUserCell> selected = mUserCells.FindAll(x => x.IsSelected);
        foreach (ToggledUserCell cell in selected)
        {
            Online.main.TrySendGiftToFriend(cell.Avatar.facebookUserID, itemInfo.ItemID, null);
        }
        // The popups close even when no friend was selected.
        GiftAssistant.CloseRewardPopups(false);
    }
}
