/*
 * Refresh sets the Image's sprite by key: "avatar_me" for the current user, else "avatar_" plus
 * the ID.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's picture.
/// </summary>
public class UserAvatarUI : MonoBehaviour
{
    public bool currentUser;
    public string facebookUserID;

    public void Refresh()
    {
        GetComponent<Image>().sprite = Sprite.Blank("avatar_" + (currentUser ? "me" : facebookUserID));
    }
}
