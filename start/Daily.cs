// The daily bonus: the map's button with its countdown and badge, the page of day chests and the
// present page.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each entry has the form item:count and is split at the colon; for example, life:1 becomes
    /// ItemID life with Count 1. The array's length sets how many day chests and presents are
    /// built. An entry without a colon or with a non-numeric count throws while the page is being
    /// built.
    /// </summary>
    static readonly string[] DailyRewards = { "seed:20", "life:1", "gem:2" };

    static void BuildDailyBonus(Transform baseUI, GameObject assistants)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        assistants.AddComponent<TrueTime>();
        var button = Button(baseUI.Find("LevelList").Find("LevelListUI"), "DailyBonus", "Daily bonus");
        button.onClick.AddPersistentListener(ui, "ShowPage", "DailyBonus");
        var time = Node<DailyRewardTimeShower>(button.transform, "Time");
        time.TimeLabel = time.gameObject.AddComponent<TextMeshProUGUI>();
        // The countdown's NotificationCounterChanger and the Badge use the same DailyBonus
        // counter.
        time.gameObject.AddComponent<NotificationCounterChanger>().CounterName = NotificationCounterNames.DailyBonus;
        var badge = Node<NotificationCounter>(button.transform, "Badge");
        badge.CounterName = NotificationCounterNames.DailyBonus;
        Node<Image>(badge.transform, "Dot").sprite = Sprite.Blank("badge");

        var page = Page(baseUI, "DailyBonus", false);
        var daily = page.AddComponent<DailyBonus>();
        // Both arrays take DailyRewards' length, so index day names the same chest and present.
        daily.chests = new DailyBonusSmallChest[DailyRewards.Length];
        daily.presents = new YourPresentPopupData[DailyRewards.Length];
        var data = Node(page.transform, "Presents", false).transform;
        for (int day = 0; day < DailyRewards.Length; day++)
        {
            // Names count from one: day 0 builds Day1.
            var chest = Node<DailyBonusSmallChest>(page.transform, "Day" + (day + 1));
            chest.DayText = Node<TextMeshProUGUI>(chest.transform, "DayText");
            // These strings must match the clip names added to the chest's Animation just below.
            chest.TodayAnimation = "today";
            chest.IdleAnimation = "idle";
            chest.ChestContainer = Node(chest.transform, "Chest");
            var animation = chest.ChestContainer.AddComponent<Animation>();
            animation.AddClip(new AnimationClip("today", 1f), "today");
            animation.AddClip(new AnimationClip("idle", 1f), "idle");
            daily.chests[day] = chest;

            var reward = DailyRewards[day].Split(':');
            // Presents live under a separate Presents node and reuse the Day names.
            var present = Node<YourPresentPopupData>(data, "Day" + (day + 1));
            present.RewardItems = new[] { new InventoryItemInfo { ItemID = reward[0], Count = int.Parse(reward[1]) } };
            present.PopupTitle1 = Fields("daily_title")[0];
            present.PopupTitle2 = new LocalizedField();
            present.PopupDescription = Fields("daily_text")[0];
            // Each present's GotItEvent calls Taken on DailyBonus, while the Take button calls
            // Take. Both method names are bound as strings.
            present.GotItEvent.AddPersistentListener(daily, "Taken");
            daily.presents[day] = present;
        }
        Button(page.transform, "Take", "Take").onClick.AddPersistentListener(daily, "Take");
        Button(page.transform, "Back", "Back").onClick.AddPersistentListener(ui, "ShowPage", "LevelList");

        var popup = Page(baseUI, "YourPresent", true).AddComponent<YourPresentPopupBase>();
        Node(popup.transform, "ImageParent");
        Node<TextMeshProUGUI>(popup.transform, "TitleText");
        Node<TextMeshProUGUI>(popup.transform, "DescriptionText");
        var award = Node(Node(popup.transform, "AwardContainer").transform, "AwardItem").transform;
        Node<Image>(award, "Icon");
        Node<TextMeshProUGUI>(award, "Count");
        // Got it calls Purchase on the popup itself.
        Button(popup.transform, "GotIt", "Got it").onClick.AddPersistentListener(popup, "Purchase");
    }
}
