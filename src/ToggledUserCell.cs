using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend in a list to choose from: picture, name and a toggle.
/// </summary>
public class ToggledUserCell : MonoBehaviour
{
    public UserAvatarUI Avatar;
    public TextMeshProUGUI nameLabel;
    public Toggle toggle;

    public bool IsSelected
    {
        get { return toggle.isOn; }
    }

    public void Init(FriendUser friend)
    {
        Avatar.facebookUserID = friend.facebookID;
        Avatar.Refresh();
        nameLabel.text = friend.name;
        name = friend.facebookID;
    }
}
