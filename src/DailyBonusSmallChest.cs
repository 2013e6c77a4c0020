/*
 * Plays one of two named animations on the first Animation under ChestContainer to mark a
 * daily-bonus chest as today's or idle; with no Animation, either call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyBonusSmallChest : MonoBehaviour {

	public TextMeshProUGUI DayText;
    public string TodayAnimation;
    public string IdleAnimation;
    public GameObject ChestContainer;

    public void MakeItToday()
    {
        Animation animation = ChestContainer.GetComponentInChildren<Animation>();
        if(animation)
        {
            animation.Play(TodayAnimation);
        }
    }

    public void MakeItIdle()
    {
        Animation animation = ChestContainer.GetComponentInChildren<Animation>();
        if (animation)
        {
            animation.Play(IdleAnimation);
        }
    }

}
