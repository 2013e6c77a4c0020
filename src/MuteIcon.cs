/*
 * Swaps an Image's sprite to match AudioAssistant's mute flag, fetching the Image only on the
 * first update.
 */
using UnityEngine;


using UnityEngine.UI;
[RequireComponent(typeof(Image))]
public class MuteIcon : MonoBehaviour
{
    private Image image;
    public Sprite on;
    public Sprite off;

    public void UpdateIcon()
    {
        if(!image)
        {
            image = GetComponent<Image>();
        }
        image.sprite = AudioAssistant.main.mute ? off : on;

    }
}
