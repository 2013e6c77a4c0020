// The game shell: the profile, texts and sound assistants, and the UI's pages (main menu, settings,
// help pages) with the speech clouds' prefab.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZXSettingsManager;

public static partial class Scenes
{
    /// <summary>
    /// Localization is read from Data/localization.json under the program's base directory, in the
    /// same way as levels.json. A missing file makes File.ReadAllText throw.
    /// </summary>
    static void BuildShellAssistants(GameObject root)
    {
        root.AddComponent<ProfileAssistant>();
        var texts = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "localization.json"));
        root.AddComponent<LocalizationAssistant>().texts = new TextAsset(texts) { name = "Localization" };
        var audio = root.AddComponent<AudioAssistant>();
        foreach (var clip in new[] { "UIButton", "UIButtonDown", "UIButtonEnter" })
            audio.sounds.Add(AudioClip.Create(clip, 0.2f));
        root.AddComponent<NotificationAssistant>();
    }

    /// <summary>
    /// Expects a LoadingScreen child already under root. The main menu is built before the settings
    /// because BuildSettings looks up MainMenu to add its button. The Help node made in
    /// BuildMainMenu is then given the HelpShow component.
    /// </summary>
    static void BuildShellUI(GameObject root, GameObject assistants)
    {
        var ui = root.AddComponent<UIAssistant>();
        root.transform.Find("LoadingScreen").gameObject.AddComponent<CPanel>();
        var menu = BuildMainMenu(root.transform);
        BuildSettings(root.transform, ui, assistants.GetComponent<AudioAssistant>());
        var help = menu.transform.Find("Help").gameObject.AddComponent<HelpShow>();
        help.autoRun = false;
        // HelpMap is shown with ShowLaw.afterLose. HelpBoosters, the only help page built with the
        // DontShowAgain toggle, uses ShowLaw.untilDeactivated.
        help.helpArr = new[]
        {
            new HelpItem { helpObj = HelpPage(root.transform, ui, "HelpMap", false), showLaw = ShowLaw.afterLose },
            new HelpItem { helpObj = HelpPage(root.transform, ui, "HelpBoosters", true), showLaw = ShowLaw.untilDeactivated },
        };
        // With autoRun off, this button's StartHelpSequenceShow call is the path wired here into
        // the help sequence.
        Button(menu.transform, "HelpButton", "Help").onClick.AddPersistentListener(help, "StartHelpSequenceShow");
        var clouds = Node<DialogCloudAssistant>(root.transform, "DialogClouds");
        clouds.cloudPrefab = CloudPrefab();
    }

    /// <summary>
    /// Every page starts inactive with a CPanel carrying the popup flag, plus 0.2-second Show and
    /// Hide clips. Pages are found later by the name given here.
    /// </summary>
    static GameObject Page(Transform parent, string name, bool popup)
    {
        var page = Node(parent, name, false);
        page.AddComponent<CPanel>().popup = popup;
        var anim = page.AddComponent<Animation>();
        anim.AddClip(new AnimationClip("Show", 0.2f), "Show");
        anim.AddClip(new AnimationClip("Hide", 0.2f), "Hide");
        return page;
    }

    /// <summary>
    /// The label goes on a child named "Label", and BuildSocial relies on that name when it looks
    /// up the answer texts.
    /// </summary>
    static Button Button(Transform parent, string name, string label)
    {
        var button = Node<Button>(parent, name);
        button.gameObject.AddComponent<ButtonSound>();
        Node<TextMeshProUGUI>(button.transform, "Label").text = label;
        return button;
    }

    static GameObject BuildMainMenu(Transform parent)
    {
        var page = Page(parent, "MainMenu", false);
        var menu = page.AddComponent<MainMenuMagica>();
        // Each of the three message lists holds two enabled localized keys, in the order given.
        menu.firstMessages = Fields("menu_first_0", "menu_first_1");
        menu.OnApearMessagesKeys = Fields("menu_appear_0", "menu_appear_1");
        menu.OnClickMessagesKeys = Fields("menu_click_0", "menu_click_1");
        var play = Button(page.transform, "Play", "Play");
        play.gameObject.AddComponent<Animator>();
        play.gameObject.AddComponent<ButtonShow>();
        // Anchor and Help start out empty. BuildShellUI later adds HelpShow to Help, so the name
        // must stay "Help".
        Node(page.transform, "Anchor");
        Node(page.transform, "Help");

        var character = Node<Button>(page.transform, "Character");
        character.onClick.AddPersistentListener(menu, "CharacterOnClick");
        var speaker = character.gameObject.AddComponent<Character>();
        speaker.speech = Node(character.transform, "Speech");
        speaker.speech.AddComponent<Animation>();
        Node<TextMeshProUGUI>(speaker.speech.transform, "Text");
        // Both emotion nodes, Happy and Sad, start inactive.
        speaker.emotions = new[] { Node(character.transform, "Happy", false), Node(character.transform, "Sad", false) };

        var story = Node(page.transform, "Story");
        var dialogs = story.AddComponent<DialogManager>();
        dialogs.ProfileSaveKey = "MainMenuStory";
        dialogs.ShowOneTime = true;
        dialogs.AutoStart = true;
        dialogs.AutoContinue = true;
        // Each of the two story keys gets a pair of anchor nodes, for example story_0Portrait with
        // SmallLeft and story_0Landscape with BigRight, plus a message using the same key.
        dialogs.DialogInfoList = new[] { "story_0", "story_1" }.Select(key => new DialogManager.DialogInfo
        {
            AnchorPortrait = Anchor(story.transform, key + "Portrait", DialogCloudDirection.SmallLeft),
            AnchorLandscape = Anchor(story.transform, key + "Landscape", DialogCloudDirection.BigRight),
            Message = new LocalizedField { Key = key, Enabled = true },
        }).ToArray();
        dialogs.OnFinishDialogs = new UnityEngine.Events.UnityEvent();
        // When the story dialogs finish, the character says "Let's go!".
        dialogs.OnFinishDialogs.AddPersistentListener(speaker, "Say", "Let's go!");

        var badge = Node<NotificationCounter>(Button(page.transform, "Achievements", "Achievements").transform, "Badge");
        badge.CounterName = NotificationCounterNames.AchievementsCommon;
        Node<Image>(badge.transform, "Dot").sprite = Sprite.Blank("badge");

        // For each orientation there is a logo mask and a positioner that moves the character:
        // portrait places it at (0, -300, 0) and landscape at (500, 0, 0). Node names come from
        // the enum name, for example "PortraitLogo".
        foreach (var orientation in new[] { ScreenOrientationMask.ScreenOrientation.Portrait, ScreenOrientationMask.ScreenOrientation.Landscape })
        {
            var mask = Node<ScreenOrientationMask>(page.transform, orientation + "Logo");
            mask.screenOrientation = orientation;
            // The sprite name is lower-cased, giving logo_portrait and logo_landscape.
            Node<Image>(mask.transform, "Logo").sprite = Sprite.Blank("logo_" + orientation.ToString().ToLower());
            var spot = Node<ScreenOrientationPositioner>(page.transform, orientation + "CharacterSpot");
            spot.screenOrientation = orientation;
            spot.transform.localPosition = orientation == ScreenOrientationMask.ScreenOrientation.Portrait ? new Vector3(0f, -300f, 0f) : new Vector3(500f, 0f, 0f);
            spot.Objects = new[] { character.transform };
        }
        return page;
    }

    static DialogObjectAttributes Anchor(Transform parent, string name, DialogCloudDirection direction)
    {
        var anchor = Node<DialogObjectAttributes>(parent, name);
        anchor.CloudDirection = direction;
        return anchor;
    }

    /// <summary>
    /// Wraps each key in an enabled LocalizedField, keeping the order of the arguments.
    /// </summary>
    static LocalizedField[] Fields(params string[] keys)
    {
        return keys.Select(key => new LocalizedField { Key = key, Enabled = true }).ToArray();
    }

    /// <summary>
    /// Adds its own button to MainMenu, so BuildMainMenu must have run already.
    /// </summary>
    static void BuildSettings(Transform parent, UIAssistant ui, AudioAssistant audio)
    {
        var page = Page(parent, "Settings", true);
        var settings = page.AddComponent<SettingsPopup>();
        settings.FullscreenToggle = Toggle(page.transform, "Fullscreen");
        settings.SystemCursorToggle = Toggle(page.transform, "SystemCursor");
        settings.NotificationsToggle = Toggle(page.transform, "Notifications");
        settings.NotificationsToggle.onValueChanged.AddPersistentListener(settings, "SwitchNotificationToggle");
        var mute = Toggle(page.transform, "Mute");
        // The listener is bound to the audio assistant by the method name set_mute. set_volume on
        // the slider below is bound the same way.
        mute.onValueChanged.AddPersistentListener(audio, "set_mute");
        audio.muteToggle = mute;
        var icon = Node<Image>(mute.transform, "Icon");
        var muteIcon = icon.gameObject.AddComponent<MuteIcon>();
        muteIcon.on = Sprite.Blank("sound_on");
        muteIcon.off = Sprite.Blank("sound_off");
        // The icon starts out showing the "on" sprite.
        icon.sprite = muteIcon.on;
        var volume = Node<Slider>(page.transform, "Volume");
        volume.gameObject.AddComponent<SliderValueFromMemory>().key = "Volume";
        volume.onValueChanged.AddPersistentListener(audio, "set_volume");
        var close = Button(page.transform, "Close", "Close");
        close.gameObject.AddComponent<AndroidBackButton>();
        close.onClick.AddPersistentListener(ui, "ShowPreviousPage");
        Button(parent.Find("MainMenu"), "SettingsButton", "Settings").onClick.AddPersistentListener(ui, "ShowPage", "Settings");
    }

    static Toggle Toggle(Transform parent, string name)
    {
        var toggle = Node<Toggle>(parent, name);
        toggle.gameObject.AddComponent<ToggleSound>();
        return toggle;
    }

    /// <summary>
    /// A popup whose text is simply the page name. It has the DontShowAgain toggle only when
    /// withToggle is set, and Close returns to the previous page.
    /// </summary>
    static GameObject HelpPage(Transform parent, UIAssistant ui, string name, bool withToggle)
    {
        var page = Page(parent, name, true);
        Node<TextMeshProUGUI>(page.transform, "Text").text = name;
        if (withToggle)
            Toggle(page.transform, "DontShowAgain");
        var close = Button(page.transform, "Close", "Close");
        close.gameObject.AddComponent<AndroidBackButton>();
        close.onClick.AddPersistentListener(ui, "ShowPreviousPage");
        return page;
    }

    /// <summary>
    /// The cloud prefab's Text child becomes the cloud's text, and its Close button calls
    /// CloseButtonPressed.
    /// </summary>
    static DialogCloud CloudPrefab()
    {
        var prefab = GameObject.CreatePrefab("DialogCloud", true);
        var cloud = prefab.AddComponent<DialogCloud>();
        cloud.text = Node<TextMeshProUGUI>(prefab.transform, "Text");
        Node<Button>(prefab.transform, "Close").onClick.AddPersistentListener(cloud, "CloseButtonPressed");
        return cloud;
    }
}
