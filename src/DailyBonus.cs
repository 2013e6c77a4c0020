using UnityEngine;

/// <summary>
/// The daily bonus page: a chest a day, today's marked; once the countdown is over, Take opens
/// today's present, and taking it starts the next day's countdown.
/// </summary>
public class DailyBonus : MonoBehaviour
{
    public DailyBonusSmallChest[] chests = new DailyBonusSmallChest[0];
    public YourPresentPopupData[] presents = new YourPresentPopupData[0];
    public string presentPage = "YourPresent";
    public float hoursBetween = 24f;

    int Today
    {
        get { return ProfileAssistant.main.local_profile.daily_day % presents.Length; }
    }

    void OnEnable()
    {
        for (int day = 0; day < chests.Length; day++)
        {
            chests[day].DayText.text = (day + 1).ToString();
            if (day == Today)
            {
                chests[day].MakeItToday();
            }
            else
            {
                chests[day].MakeItIdle();
            }
        }
    }

    public void Take()
    {
        if (TrueTime.Now < ProfileAssistant.main.local_profile.daily_raward || CPanel.uiAnimation > 0)
        {
            return;
        }
        UIAssistant.main.ShowPage(presentPage, false, true);
        UIAssistant.main.GetCPanelByName(presentPage).GetComponent<YourPresentPopupBase>().SetData(presents[Today]);
    }

    // Today's present was taken.
    public void Taken()
    {
        var profile = ProfileAssistant.main.local_profile;
        profile.daily_day++;
        profile.daily_raward = TrueTime.Now.AddHours(hoursBetween);
        ProfileAssistant.main.SaveUserInventory();
    }
}
