/*
 * Gives a dialog anchor the direction passed when its cloud is shown.
 */
using UnityEngine;

public class DialogObjectAttributes : MonoBehaviour
{
    public  DialogCloudDirection    CloudDirection;
}
