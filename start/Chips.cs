// The field's special chips: the snail child and the special chip that only break, the bonus chip
// that adds moves or time, the time bomb that counts down, the plasma, the free bird and the
// houses that launch birds or bombs; the portal's marks and the trailers with their resources.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Fills the assistants object with the special chips' sounds, chip infos, prefabs and trailer
    /// pools. ContentAssistant, SessionAssistant, AudioAssistant and PoolManager must already be on
    /// that object, because they are only fetched here. TrailerAssistant is the one assistant this
    /// method adds. BuildField calls it right after BuildBlocks.
    /// </summary>
    static void BuildChips(GameObject assistants)
    {
        var content = assistants.GetComponent<ContentAssistant>();
        var session = assistants.GetComponent<SessionAssistant>();
        var audio = assistants.GetComponent<AudioAssistant>();
        foreach (var sound in new[] { "StoneCrush", "BombCrush", "PlasmaCrush" })
            audio.sounds.Add(AudioClip.Create(sound, 0.2f));
        // These infos carry no colour, unlike the six that BuildField registers with color = true.
        // TimeBomb and ReduceLimitChip get their infos there, not here.
        foreach (var type in new[] { "SnailChild", "SpecialChip", "Plasma", "Ladybird", "BirdHouse", "BombHouse" })
            session.chipInfos.Add(new SessionAssistant.ChipInfo { name = type });
        var snail = ChipPrefab<SnailChild>("SnailChild");
        snail.GetComponent<SnailChild>().Matchable = false;
        content.prefabs.Add(snail);
        content.prefabs.Add(GameObject.CreatePrefab("StoneCrush").AddComponent<SpriteRenderer>().gameObject);
        var special = ChipPrefab<SpecialChip>("SpecialChip");
        special.GetComponent<SpecialChip>().Matchable = false;
        content.prefabs.Add(special);

        // The bonus chip gets four looks, for moves and for time: field versions with a
        // SpriteRenderer and UI versions with an Image. BonusPart's ui flag chooses between them.
        var bonus = ChipPrefab<ReduceLimitChip>("ReduceLimitChip");
        var limit = bonus.GetComponent<ReduceLimitChip>();
        limit.BodyTransform = Node(bonus.transform, "Body").transform;
        limit.movesPrefab = BonusPart("Moves+", false);
        limit.timesPrefab = BonusPart("Time+", false);
        limit.movesUIPrefab = BonusPart("Moves+", true);
        limit.timesUIPrefab = BonusPart("Time+", true);
        limit.QToAdd = 5;
        limit.AudioCrushName = "BlockCrush";
        content.prefabs.Add(bonus);

        var bomb = ChipPrefab<TimeBomb>("TimeBomb");
        bomb.GetComponent<TimeBomb>().timerCount = 3;
        bomb.GetComponent<Animation>().AddClip(new AnimationClip("Awake", 0.2f), "Awake");
        // The ten sector children are named Sector0 through Sector9.
        var sectors = Node(bomb.transform, "BombSectors");
        for (int i = 0; i < 10; i++)
            Node(sectors.transform, "Sector" + i);
        content.prefabs.Add(bomb);

        var plasma = ChipPrefab<PlasmaChip>("Plasma");
        plasma.GetComponent<PlasmaChip>().Matchable = false;
        // These strings must equal the ChipType that ChipPrefab sets from the prefab name in
        // BuildField, so renaming the line bombs there means changing them here too.
        plasma.GetComponent<PlasmaChip>().swapAndBornSame = new[] { "HLineBomb", "VLineBomb" };
        plasma.GetComponent<PlasmaChip>().MoveSpeed = 1000f;
        plasma.AddComponent<TargetSelectorBase>();
        foreach (var clip in new[] { "Move", "Hide" })
            plasma.GetComponent<Animation>().AddClip(new AnimationClip(clip, 0.2f), clip);
        content.prefabs.Add(plasma);

        var bird = ChipPrefab<Ladybird>("Ladybird");
        // The ladybird's target search skips both houses by name. The strings match the names
        // given to House just below.
        bird.AddComponent<TargetSelectorBase>().SearchSettings.IgnoreList.AddRange(new[] { "BirdHouse", "BombHouse" });
        content.prefabs.Add(bird);
        // Each house's content string names a prefab: the bird house launches Ladybird and the
        // bomb house launches VLineBomb.
        content.prefabs.Add(House("BirdHouse", "Ladybird"));
        content.prefabs.Add(House("BombHouse", "VLineBomb"));

        foreach (var mark in new[] { "TeleportIn", "TeleportOut" })
        {
            var prefab = GameObject.CreatePrefab(mark);
            prefab.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(mark);
            // Both flash clips and the TeleportSubObject sit on the Flash child, not on the mark
            // itself.
            var flash = Node<Animation>(prefab.transform, "Flash");
            foreach (var clip in new[] { "TeleportActivateSimple", "TeleportFlashing" })
                flash.AddClip(new AnimationClip(clip, 0.1f), clip);
            flash.gameObject.AddComponent<TeleportSubObject>();
            content.prefabs.Add(prefab);
        }

        assistants.AddComponent<TrailerAssistant>();
        var pools = assistants.GetComponent<PoolManager>();
        foreach (var resource in new[] { "wood", "mana" })
        {
            // The prefab name joins the lowercase resource, giving Trailerwood and Trailermana.
            // ItemID keeps the lowercase id.
            var trailer = GameObject.CreatePrefab("Trailer" + resource);
            trailer.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("trailer " + resource);
            var generator = trailer.AddComponent<TrailerGenerator>();
            generator.ItemID = resource;
            // The hit event is bound to LaunchToTaskPanel by its string name, so renaming that
            // method on TrailerGenerator breaks the link without a compile error.
            trailer.AddComponent<Trailer>().hitEvent.AddPersistentListener(generator, "LaunchToTaskPanel");
            content.prefabs.Add(trailer);
            // The flyer reuses BonusPart in UI mode, so woodUI and manaUI get an Image.
            var flyer = FlyTrail(BonusPart(resource + "UI", true)).AddComponent<FieldObjectUIFlyer>();
            flyer.isTarget = true;
            flyer.ChangeValue = -1;
            flyer.speedRange = new Vector2(1f, 1f);
            // The PoolObject added here becomes the pool's prefab, with two objects per resource
            // under the Game pool type.
            pools.Pools.Add(new PoolManager.PoolPart { Prefab = flyer.gameObject.AddComponent<PoolObject>(), ObjectCount = 2, AutoCreateTag = PoolManager.PoolType.Game });
        }
    }

    // A house that, each swap, launches its content from its cell and sets it off.
    static GameObject House(string name, string content)
    {
        var house = ChipPrefab<SpecialChip>(name);
        house.GetComponent<SpecialChip>().Matchable = false;
        // Its generator is driven from the SwapListener's EveryStepEvent below, which passes the
        // string argument true to GenerateAndLaunch.
        house.GetComponent<SpecialChip>().Swapable = false;
        var animation = house.AddComponent<FieldObjectAnimation>();
        animation.ClipsSerialized.Add(new Clip { name = "Wait", clip = new AnimationClip("Wait", 0.2f) });
        var generator = house.AddComponent<ObjGeneratorInThisSlotToLaunch>();
        generator.ContentForGeneration = content;
        // waitBusyListAnimation names the Wait clip registered just above, so the two strings must
        // stay equal.
        generator.waitBusyListAnimation = "Wait";
        house.AddComponent<ChipStateController>().DestroyState = Node<ChipStateBase>(house.transform, "Empty");
        house.AddComponent<SwapListener>().EveryStepEvent.AddPersistentListener(generator, "GenerateAndLaunch", "true");
        return house;
    }

    // The bonus chip's look on the field, or its copy that flies to the limit.
    static GameObject BonusPart(string name, bool ui)
    {
        // The same ui flag goes to CreatePrefab and picks an Image over a SpriteRenderer. The
        // trailers' resource flyers in BuildChips are built through here too.
        var part = GameObject.CreatePrefab(name, ui);
        if (ui)
            part.AddComponent<Image>().sprite = Sprite.Blank(name);
        else
            part.AddComponent<SpriteRenderer>().sprite = Sprite.Blank(name);
        return part;
    }
}
