using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes speech clouds from the cloud prefab under its own transform.
/// </summary>
public class DialogCloudAssistant : MonoBehaviour
{
    public static DialogCloudAssistant main;

    public DialogCloud cloudPrefab;

    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// A cloud ready to show its messages; it appears at ShowDialog.
    /// </summary>
    public DialogCloud GetDialog(DialogCloudDirection direction, List<DialogCloudInfo> info)
    {
        var cloud = Instantiate(cloudPrefab, transform);
        cloud.name = "DialogCloud";
        cloud.direction = direction;
        cloud.info = info;
        cloud.gameObject.SetActive(false);
        return cloud;
    }

    public DialogCloud ShowDialog(DialogCloudDirection direction, List<DialogCloudInfo> info)
    {
        var cloud = GetDialog(direction, info);
        cloud.ShowDialog();
        return cloud;
    }
}
