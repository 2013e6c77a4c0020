// The world map: its assistants, the levels of each world from Data/levels.json, the map with a
// location per world holding its level buttons, and the map's pages (level list, level popup, lives).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Shape that Data/levels.json is read into. The colour and trailer groups go straight to their
    /// assistants in BuildMapAssistants, while the level list is kept in mLevels until BuildLevels
    /// turns it into Level objects.
    /// </summary>
    class LevelsData
    {
        public List<ColorGroupAssistant.ColorGroup> colorGroups;
        public List<TrailerGroupItemInfo> trailerGroups;
        public List<LevelEntry> levels;
    }

    /// <summary>
    /// One level as written in the JSON. profile becomes stage 0, and each item of stages holds
    /// only the fields that Stage writes over a copy of stage 0. BuildLevels gives a level room for
    /// three profiles, so stages is expected to hold at most two items.
    /// </summary>
    class LevelEntry
    {
        public JObject profile;
        public List<JObject> stages = new List<JObject>();
        /// <summary>
        /// Prefab name handed to RewardPrefab and SetRewardPrefab together with rewardStage. A null
        /// name means the level gets no reward.
        /// </summary>
        public string reward;
        public int rewardStage;
        // The reward completes a quest building.
        public bool quest;
    }

    /// <summary>
    /// A stage: the given one (or a new profile) with the entry's fields; colour goals by colour
    /// (the other colours are no goal),
    /// holes and chips placed by coordinates make its own counts and slots, new chips coming in at
    /// the top, under holes and under walls.
    /// </summary>
    static LevelProfile Stage(JObject entry, LevelProfile from)
    {
        // With no base, the stage starts from a fresh profile; otherwise it starts from from's
        // clone, and the entry is written onto that clone.
        var profile = from == null ? new LevelProfile() : from.GetClone();
        // Json.NET's PopulateObject writes each property found in the entry onto the matching
        // member, so any member the entry leaves out keeps the base's value.
        JsonConvert.PopulateObject(entry.ToString(), profile);
        var goals = entry["colorTargets"] as JObject;
        if (goals != null)
        {
            // A colorTargets object replaces the whole table of 100 goals rather than merging with
            // the base. For example, {"2": 10} leaves colour 2 with a goal of 10 and every other
            // index at NoTarget. Keys go through int.Parse, so a non-numeric key throws
            // FormatException.
            profile.countOfEachTargetCount = Enumerable.Repeat(SessionAssistant.NoTarget, 100).ToArray();
            foreach (var goal in goals)
                profile.SetTargetCount(int.Parse(goal.Key), (int)goal.Value);
        }
        var holes = entry["holes"];
        var chips = entry["chips"];
        if (holes != null || chips != null)
        {
            // The slot list is rebuilt only when holes or chips are given. A stage that has
            // neither keeps the slots it inherited.
            profile.slots = new List<SlotSettings>();
            // Scans the holes array for an [x, y] pair on each call. With no holes array, no cell
            // is ever a hole.
            Func<int, int, bool> hole = (x, y) => holes != null && holes.Any(h => (int)h[0] == x && (int)h[1] == y);
            // Every cell that isn't a hole gets a slot. A slot generates new chips when it is in
            // the top row (y == height-1), when the cell above it (y+1) is a hole, or when
            // wall_horizontal holds its position. For example, with width 1, height 3 and a hole
            // at (0,2), the slots are (0,0) and (0,1), and (0,1) generates.
            for (int x = 0; x < profile.width; x++)
                for (int y = 0; y < profile.height; y++)
                    if (!hole(x, y))
                        profile.slots.Add(new SlotSettings(x, y) { generator = y == profile.height - 1 || hole(x, y + 1) || profile.wall_horizontal.Contains(new int2(x, y)) });
            // Each chip's fields are written onto the slot at its x and y. A chip placed on a hole
            // or off the board finds no slot, and Find hands null to PopulateObject as the target.
            foreach (var chip in chips ?? new JArray())
                JsonConvert.PopulateObject(chip.ToString(), profile.slots.Find(s => s.position.Equals(new int2((int)chip["x"], (int)chip["y"]))));
        }
        return profile;
    }

    /// <summary>
    /// Adds the map's assistants to the assistants root and stores the level list for BuildLevels,
    /// so it has to run before BuildLevels; Scenes.Build calls them in that order.
    /// </summary>
    static void BuildMapAssistants(GameObject root, GameObject ui)
    {
        // The path is resolved against the program's base directory, not the working directory. A
        // missing file makes File.ReadAllText throw.
        var data = JsonConvert.DeserializeObject<LevelsData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "levels.json")));
        root.AddComponent<GameVariant>();
        root.AddComponent<ProjectParameters>();
        var content = root.AddComponent<ContentAssistant>();
        // A background prefab holding a single sprite, "Sunset", registered in the content
        // assistant's prefab list.
        var backgrounds = GameObject.CreatePrefab("BackgroundSprites").AddComponent<ItemSprites>();
        backgrounds.Sprites = new[] { new ItemSprites.ItemSpriteInfo { ItemID = "Sunset", SpriteRef = Sprite.Blank("Sunset") } };
        content.prefabs.Add(backgrounds.gameObject);
        root.AddComponent<AssetBundleLoader>();
        root.AddComponent<ColorGroupAssistant>().ColorGroups = data.colorGroups;
        root.AddComponent<TrailerGroupsAssistant>().TrailerGroupInfoList = data.trailerGroups;
        var session = root.AddComponent<SessionAssistant>();
        session.BaseUI = ui;
        // GAME_ALCHEMIST, when set, gives a win the alchemist's page.
        if (Environment.GetEnvironmentVariable("GAME_ALCHEMIST") != null)
            session.winAwardPage = "WinAwardAlchemist";
        root.AddComponent<FieldAssistant>();
        root.AddComponent<MapEventAssistant>();
        root.AddComponent<AchievAssistant>();
        root.AddComponent<AnalyticsAssistant>();
        // Kept only in this static field, to be read when BuildLevels runs.
        mLevels = data.levels;
    }

    /// <summary>
    /// Null until BuildMapAssistants has run. BuildLevels iterates it, so calling BuildLevels first
    /// would fail.
    /// </summary>
    static List<LevelEntry> mLevels;

    /// <summary>A Level per entry under "WorldLevels"; a stage is stage 0 with the entry's changes.</summary>
    static GameObject BuildLevels()
    {
        // The root is created inactive, so the Level components added under it don't wake until
        // Build activates the roots.
        var root = Root("WorldLevels");
        foreach (var entry in mLevels)
        {
            var first = Stage(entry.profile, null);
            // The id is generated from stage 0's world, path and levelNumber, stored in both level
            // and levelID, and used as the node's name.
            first.level = first.levelID = Level.GenerateLevelID(first.world, first.path, first.levelNumber);
            var level = Node(root.transform, first.level.ToString()).AddComponent<Level>();
            // Slot 0 holds stage 0 and slots 1 and 2 hold the entry's stages. If the entry has
            // fewer stages, the remaining slots stay null.
            level.profiles = new LevelProfile[3];
            level.profiles[0] = first;
            for (int i = 0; i < entry.stages.Count; i++)
            {
                // Every later stage is based on stage 0, not on the stage before it, so stage 2
                // does not carry stage 1's changes.
                level.profiles[i + 1] = Stage(entry.stages[i], first);
                // Set after Stage has run, so a levelID written by the entry's JSON is overridden
                // and all stages share stage 0's level id.
                level.profiles[i + 1].levelID = first.level;
            }
            if (entry.reward != null)
                level.SetRewardPrefab(entry.reward, RewardPrefab(entry.reward, entry.quest), entry.rewardStage);
        }
        return root;
    }

    static GameObject RewardPrefab(string name, bool quest)
    {
        var prefab = GameObject.CreatePrefab(name);
        var reward = prefab.AddComponent<RewardPrefab>();
        var icon = Node<RewardAnimator>(prefab.transform, "UI");
        // Quest rewards fly with RewardQuestFlyer, and all other rewards fly with UIToMapFlyer.
        if (quest)
            icon.gameObject.AddComponent<RewardQuestFlyer>();
        else
            icon.gameObject.AddComponent<UIToMapFlyer>();
        icon.IdleAnimationName = "Idle";
        // The clip's name matches IdleAnimationName, which is set just above.
        icon.GetComponent<Animation>().AddClip(new AnimationClip("Idle", 1f), "Idle");
        Node<Image>(icon.transform, "Icon").sprite = Sprite.Blank(name);
        // Node gives every node a RectTransform, so this lookup finds the UI child's
        // RectTransform.
        reward.UIPrefab = icon.GetComponent<RectTransform>();
        return prefab;
    }

    /// <summary>The map: a location per world, a level button per level of the world, in a row.</summary>
    static GameObject BuildMap(GameObject levels)
    {
        var root = Root("Map");
        var map = root.AddComponent<LevelMap>();
        map.mapCamera = Node<Camera>(root.transform, "MapCamera");
        // Only the levels of path 0 have buttons; the others are played from altars.
        var profiles = levels.GetComponentsInChildren<Level>(true).Select(x => x.FirstStageProfile).Where(x => x.path == 0).ToList();
        // GroupBy keeps the order in which worlds first appear, and the order of levels inside
        // each world, as they come from levels.json. Button order is therefore file order, not
        // sorted by levelNumber.
        foreach (var world in profiles.GroupBy(x => x.world))
        {
            var location = Node<MapLocation>(root.transform, "World" + world.Key);
            location.world = world.Key;
            location.background = Sprite.Blank("map" + world.Key);
            int index = 0;
            foreach (var entry in world)
            {
                var button = Node<LevelButton>(location.transform, "Level" + entry.levelNumber);
                // index restarts for each world, so a world's buttons sit at x = 0, 150, 300 and
                // so on. With 100-wide colliders this leaves 50 units between neighbours.
                button.transform.position = new Vector3(150f * index++, 0f, 0f);
                button.GetComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
                button.path = entry.path;
                button.levelNumber = entry.levelNumber;
                button.level = entry.level;
                Node<TextMeshProUGUI>(button.transform, "Number");
                button.lockObject = Node(button.transform, "Lock");
            }
        }
        return root;
    }

    /// <summary>
    /// Looks up MainMenu under parent, so BuildShellUI has to run first. Other builders later look
    /// up the LevelList, LevelSelectedPopup and LifeBuy pages made here by name.
    /// </summary>
    static void BuildMapUI(Transform parent, UIAssistant ui, GameObject assistants)
    {
        var page = Page(parent, "LevelList", false);
        // The session assistant is handed the LevelList component built here.
        assistants.GetComponent<SessionAssistant>().levelList = page.AddComponent<LevelList>();
        parent.Find("MainMenu").Find("Play").GetComponent<Button>().onClick.AddPersistentListener(ui, "ShowPage", "LevelList");
        var list = Page(page.transform, "LevelListUI", false);
        // Page makes the inner panel inactive. Switching it on here lets it show whenever the
        // LevelList page itself is shown.
        list.SetActive(true);
        Button(list.transform, "Back", "Back").onClick.AddPersistentListener(ui, "ShowPage", "MainMenu");
        var lives = Button(list.transform, "Lives", "Lives");
        var lifeBuy = lives.gameObject.AddComponent<LifeBuyAbility>();
        // The "FullText" label is built inactive and given the localization key lives_full.
        lifeBuy.lockDialogText = Node<DinaLabel>(lives.transform, "FullText", false);
        lifeBuy.lockDialogText.key = "lives_full";
        Node(lives.transform, "Anchor");
        lives.onClick.AddPersistentListener(lifeBuy, "CallLifeBuyWin");

        var popup = Page(parent, "LevelSelectedPopup", true);
        var selected = popup.AddComponent<LevelSelectedPopUp>();
        selected.playTut = Node(popup.transform, "PlayTut", false);
        selected.AdsButtons = new[] { Button(popup.transform, "WatchAd", "Watch ad").gameObject };
        Node<Image>(popup.transform, "BackgroundImage");
        // Stages stays inactive while its children are added and is switched on at the end, so the
        // three stage nodes exist before it can wake.
        var stages = Node<LevelStageChoicer>(popup.transform, "Stages", false);
        stages.textDifficulties = new GameObject[0];
        // Makes "Stage 1" to "Stage 3", one for each of a level's three profiles. Each has
        // Current, Future and Passed panels, and each panel has a Gold node holding an Amount text
        // plus a Reward node.
        for (int i = 1; i <= 3; i++)
        {
            var stage = Node(stages.transform, "Stage " + i);
            foreach (var state in new[] { "Current", "Future", "Passed" })
            {
                var panel = Node(stage.transform, state);
                Node<TextMeshProUGUI>(Node(panel.transform, "Gold").transform, "Amount");
                Node(panel.transform, "Reward");
            }
        }
        stages.gameObject.SetActive(true);
        PreviewGoals(popup.transform);
        BuildStartBoosters(popup.transform, parent, assistants.GetComponent<ContentAssistant>(), assistants.GetComponent<PoolManager>());
        Button(popup.transform, "Play", "Play").onClick.AddPersistentListener(selected, "PlayGame");
        Button(popup.transform, "Close", "Close").onClick.AddPersistentListener(selected, "ClosePage");

        var noLives = Page(parent, "NotEnoughLifes", true);
        Node<TextMeshProUGUI>(noLives.transform, "Text").gameObject.AddComponent<DinaLabel>().key = "no_lives";
        Button(noLives.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        // The Refill button is both the page's loadLifeToCurrMaxBtn and a purchaser of product
        // life_refill for item life. BuildSocial later adds an AskFriends button to this page,
        // finding it by the name "LifeBuy".
        var buy = Page(parent, "LifeBuy", true);
        var refill = Button(buy.transform, "Refill", "Refill");
        buy.AddComponent<LifeBuyWin>().loadLifeToCurrMaxBtn = refill;
        var refillPurchaser = refill.gameObject.AddComponent<BerryStorePurchaser>();
        refillPurchaser.productId = "life_refill";
        refillPurchaser.itemId = "life";
        refill.onClick.AddPersistentListener(refillPurchaser, "Purchase");
        Button(buy.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");
    }
}
