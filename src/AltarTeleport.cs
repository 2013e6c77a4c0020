using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An altar whose sockets (under "Sockets", named after their stones) take the stones that fly to
/// it; a socket's "Placed" shows its stone.
/// </summary>
public class AltarTeleport : Building
{
    public LocalizedField StoneCloud;

    public override void Initialize(bool needCreateObject = true)
    {
        base.Initialize(needCreateObject);
        foreach (Transform socket in transform.Find("Sockets"))
        {
            socket.Find("Placed").gameObject.SetActive(ProfileAssistant.main.RealLocalProfile.buildings[socket.name].State > 0);
        }
    }

    /// <summary>
    /// The stone of this name has arrived, kept in the profile.
    /// </summary>
    public void SetStage(string stone)
    {
        transform.FindDeepChild(stone, true).Find("Placed").gameObject.SetActive(true);
        ProfileAssistant.main.RealLocalProfile.buildings[stone].State = 1;
        ProfileAssistant.main.SaveUserInventory();
    }

    public void ShowCloud(Action onHidden)
    {
        var cloud = DialogCloudAssistant.main.ShowDialog(CloudDirection, new List<DialogCloudInfo> { new DialogCloudInfo { Message = StoneCloud.GetText() } });
        cloud.transform.position = transform.position;
        cloud.OnFinishEvent += dialog => onHidden();
    }
}
